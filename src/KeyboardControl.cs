/*
 * Reads the arrow keys on each physics step and records the result by frame number for this
 * player. It sends the result out as an NInputState and pushes the Bullet rigidbody with it.
 */
using UnityEngine;
using BulletUnity;
using System.Collections.Generic;

public class KeyboardControl : MonoBehaviour
{
    private BRigidBody rb;
    public float forceScale;
    public static KeyboardControl instance;
    public int playerNum;
    public int t; // time
    public List<Dictionary<int, InputState>> inputs = new List<Dictionary<int, InputState>>();

    public void Awake()
    {
        instance = this;
    }

    void Start()
    {
        rb = GetComponent<BRigidBody>();
        // Pads the list so that index playerNum exists. For example, playerNum 2 on an empty list
        // adds three dictionaries.
        while (inputs.Count <= playerNum)
        {
            inputs.Add(new Dictionary<int, InputState>());
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ReceiveInput(NInputState e)
    {
        InputState m = new InputState();
        m.movement = e.movement;
    }

    void FixedUpdate()
    {
        Vector3 dir = Vector3.zero;

        // When both keys of an axis are held, Up wins over Down and Left wins over Right, so each
        // axis is -1, 0 or 1.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            dir.y = 1;
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            dir.y = -1;
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            dir.x = -1;
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            dir.x = 1;
        }

        InputState s = new InputState();
        s.movement = dir;

        // The recorded frame is t before the increment, so the first step is frame 0.
        s.frame = t;
        t++;
        // Dictionary.Add throws on a repeated key, so t must keep rising.
        inputs[playerNum].Add(s.frame, s);
        NInputState m = NInputState.Create();
        m.onlineIndex = playerNum;
        m.movement = s.movement;
        m.Send();

        ApplyInput(s);
    }

    public void ApplyInput(InputState state)
    {
        Vector3 d = new Vector3();
        d.x = state.movement.x;
        // The 2D movement's y drives world z. The force is scaled by the fixed step, so forceScale
        // 100 with a 0.02 step gives 2 per held axis.
        d.z = state.movement.y;
        rb.AddForce(d * forceScale * Time.fixedDeltaTime);
    }

    public void ApplyInputState(int frame)
    {

    }
}

[System.Serializable]
public class InputState
{
    public int frame;
    public Vector2 movement = Vector2.zero;
}
