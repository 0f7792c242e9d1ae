using UnityEngine;

/// <summary>
/// Plays a timeline of one-second sequences (show 0..1, hide 1..2): GotoAndPlay jumps to a time
/// and plays until the next whole second.
/// </summary>
public class MovementSequencer : MonoBehaviour
{
    public float time;
    public bool done = true;
    private float stopTime;

    public void GotoAndPlay(float t)
    {
        time = t;
        stopTime = (int)t + 1;
        done = false;
    }

    void Update()
    {
        if (done)
        {
            return;
        }
        time = Mathf.Min(time + Time.deltaTime, stopTime);
        done = time >= stopTime;
    }
}
