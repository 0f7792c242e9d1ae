using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The drink popup: a marker per player and the drinker's name.
/// </summary>
public class HydrationModePopup : MonoBehaviour
{
    public Image p1, p2, p3, p4;
    public TextMeshProUGUI text;
}
