/// <summary>
/// Holds both syncers and runs prop sync before pipe sync on each call, passing on whether this is
/// the first sync.
/// </summary>
public class Syncer
{
    public readonly PropSyncer propSyncer;
    public readonly PipeSyncer pipeSyncer;

    public Syncer(World world)
    {
        this.propSyncer = new PropSyncer(world);
        this.pipeSyncer = new PipeSyncer(world);
    }

    public void sync(bool isInitialSync)
    {
        this.propSyncer.sync();
        this.pipeSyncer.sync(isInitialSync);
    }
}
