using UnityEngine;

// The part of a door painted in its sector's material.
public class DoorSectorMaterialChanger : MonoBehaviour
{
    public Material material;

    public void SetMaterial(Material material)
    {
        this.material = material;
    }
}
