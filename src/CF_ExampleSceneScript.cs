/*
 * Runs the input field's text through the static ChatFilter every frame and shows the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class CF_ExampleSceneScript : MonoBehaviour
{
    public InputField input;
    public Text output;

    void Awake()
    {
    }

    void Update()
    {
        output.text = "Result: " + ChatFilter.Filter(input.text);
    }
}
