/*
 * Rebuilds its children as quantityOfEach copies of each prefab; for example, 3 prefabs at 20 each
 * give 60 children.
 */
using UnityEngine;

public class PrefabSpawner : MonoBehaviour
{
    public GameObject[] prefabs;
    public int quantityOfEach = 20;

    public void Generate()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            // Destroy is deferred, so old children still exist while the new ones are added.
            Destroy(transform.GetChild(i).gameObject);
        }

        foreach (var prefab in prefabs)
        {
            for (int i = 0; i < quantityOfEach; i++)
            {
                Instantiate(prefab, transform, true);
            }
        }

    }

}
