using UnityEngine;

// The stack of items a machine has made, out of its maximum.
public class StackOutputSlotContinuous : MonoBehaviour
{
    public int amount;
    public int maxAmount;

    public void SetAmount(int amount)
    {
        this.amount = amount;
    }
}
