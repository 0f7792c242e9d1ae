using UnityEngine;

/// <summary>
/// On a player's root object: points at the object that carries the character's body and
/// controller.
/// </summary>
public class Character : MonoBehaviour
{
    public GameObject character;
}
