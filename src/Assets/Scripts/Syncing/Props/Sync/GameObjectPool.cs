/*
 * destroy deactivates a component's object and pushes it on a stack, and instantiate pops the most
 * recently freed one, reparents it and reactivates it. It clones the prefab only when the stack is
 * empty, so the prefab argument matters only then.
 */
using System.Collections.Generic;
using UnityEngine;

// Keeps what was destroyed to hand it out again.
public class GameObjectPool<T> where T : Component
{
    private readonly Stack<T> freed = new Stack<T>();

    public T instantiate(T prefab, Transform parent)
    {
        if (this.freed.Count == 0)
        {
            return Object.Instantiate(prefab, parent);
        }
        T reused = this.freed.Pop();
        reused.transform.SetParent(parent);
        reused.gameObject.SetActive(true);
        return reused;
    }

    public void destroy(T liveObject)
    {
        liveObject.gameObject.SetActive(false);
        this.freed.Push(liveObject);
    }
}
