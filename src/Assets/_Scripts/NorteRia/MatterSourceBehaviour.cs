/// <summary>
/// A multi-source behaviour fixed to the matter source prototype id.
/// </summary>
public class MatterSourceBehaviour : MultiSourceBehaviour
{
    public MatterSourceBehaviour() : base(PropPrototypeId.MatterSource)
    {
    }
}
