/*
 * Turns right-stick input from Rewired player 0 into an orbit angle and a height value on each
 * frame. Space resets the angle to zero. The values are only stored in fields.
 */
using UnityEngine;
using Rewired;

public class CamearOrbitTest : MonoBehaviour
{
    public float percentAroundCircle;
    public float percentAbove;
    public float upOffset;
    public float orbitSpeed;
    public float aboveSpeed;
    public Vector2 cameraDistance;
    public float dt = 1 / 60f;

    void LateUpdate()
    {
        Vector3 cameraOffset = new Vector3(GetAxis("Right Stick X", 0), 0f, GetAxis("Right Stick Y", 0));

        // Cos and Sin read this value as radians.
        percentAroundCircle -= cameraOffset.x * orbitSpeed;

        float orbitX = Mathf.Cos(percentAroundCircle);
        float orbitZ = Mathf.Sin(percentAroundCircle);

        // Height changes only while stick X is short of full deflection. For example, percentAbove
        // 0.5 with cameraDistance (2, 6) gives an upOffset of 4.
        if (Mathf.Abs(cameraOffset.x) < 1)
        {
            percentAbove += cameraOffset.z * aboveSpeed * dt;
            percentAbove = Mathf.Clamp01(percentAbove);
            upOffset = Mathf.Lerp(cameraDistance.x, cameraDistance.y, percentAbove);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            percentAroundCircle = 0;
        }
    }

    public float GetAxis(string axis, int player)
    {
        return ReInput.players.GetPlayer(player).GetAxis(axis);
    }
}
