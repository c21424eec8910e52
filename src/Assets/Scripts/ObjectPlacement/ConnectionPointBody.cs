using UnityEngine;

// Where a node body's connection point stands.
public class ConnectionPointBody : MonoBehaviour
{
}
