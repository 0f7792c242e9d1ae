using UnityEngine;

/// <summary>
/// A goober's body model: its colour, its costume and its head bone.
/// </summary>
public class CharacterModel : MonoBehaviour
{
    public Color characterColor;
    public int currentCostumeIndex;
    public Transform headBone;
    public Renderer body;

    public void SetColor(Color c)
    {
        characterColor = c;
        if (body != null)
        {
            body.material.color = c;
        }
    }

    public void ChangeCostume(int onlineIndex, int costume, bool b)
    {
        currentCostumeIndex = costume;
    }
}
