/*
 * Each frame shows the check mark when isReady is set, and draws the text and box white when
 * isActive is set, otherwise in unselectedColor.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ReadyText : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Image box;
    public Image check;

    /// <summary>
    /// PlayerSetupUI sets this each frame, true only while its ready row is selected.
    /// </summary>
    public bool isActive;
    public bool isReady;

    public Color unselectedColor = new Color(0.2f, 0.2f, 0.2f);

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(isReady)
        {
            check.gameObject.SetActive(true);
        }
        else
        {
            check.gameObject.SetActive(false);
        }

        if (isActive)
        {
            text.color = Color.white;
            box.color = Color.white;
        }
        else
        {
            
            text.color = unselectedColor;
            box.color = unselectedColor;
        }
    }
}
