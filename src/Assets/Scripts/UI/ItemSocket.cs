using UnityEngine;

// Shows filledObject while the player holds the socket's item.
public class ItemSocket : MonoBehaviour
{
    public InventoryItemPrototypeId itemType = InventoryItemPrototypeId.DisintegratorCharge;
    public GameObject filledObject;

    public void UpdateVisuals()
    {
        this.filledObject.SetActive(SystemHolder.instance.world.data.inventory.getCount(this.itemType) > 0);
    }
}
