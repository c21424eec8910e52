/*
 * A component with no members; it adds nothing to MonoBehaviour.
 */
using UnityEngine;

public class RecipeSelector : MonoBehaviour
{
}
