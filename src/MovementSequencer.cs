using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a timeline of sequences: GotoAndPlay jumps to a time and plays up to the next stop (by
/// default show 0..1 and hide 1..2). The sequence shows target while the time is within
/// targetFrom..targetTo.
/// </summary>
public class MovementSequencer : MonoBehaviour
{
    public float time;
    public bool done = true;
    public List<float> stops = new List<float>() { 1, 2 };
    public GameObject target;
    public float targetFrom;
    public float targetTo;
    private float stopTime;

    public void GotoAndPlay(float t)
    {
        time = t;
        stopTime = stops.Find(s => s > t);
        done = false;
        ShowTarget();
    }

    void Update()
    {
        if (done)
        {
            return;
        }
        time = Mathf.Min(time + Time.deltaTime, stopTime);
        done = time >= stopTime;
        ShowTarget();
    }

    private void ShowTarget()
    {
        if (target != null)
        {
            target.SetActive(time >= targetFrom && time <= targetTo);
        }
    }
}
