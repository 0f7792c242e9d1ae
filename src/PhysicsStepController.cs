/*
 * Steps the Bullet physics world by hand. Once SimulationStarted turns simulate on, each
 * FixedUpdate advances the world by exactly one fixed step, and LateUpdate shows the world's frame
 * counter. Awake publishes this component as the static instance.
 */
using UnityEngine;
using BulletUnity;
using BulletSharp;
using UnityEngine.UI;
using TMPro;

public class PhysicsStepController : MonoBehaviour
{
    public bool simulate;
    public float timeScale;
    public float step;
    private BulletPhysicsWorld world;
    public Text log;
    public static PhysicsStepController instance;
    public TextMeshProUGUI simTime;
    public float sendStateTimer = 1f;
    public float serverStartTime;

    public void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The BulletPhysicsWorld must sit on this GameObject, since FixedUpdate steps it and
        // LateUpdate reads its simulationFrame.
        world = GetComponent<BulletPhysicsWorld>();
    }

    void LateUpdate()
    {
        if (simTime != null)
        {
            simTime.text = "Sim Frame: " + world.simulationFrame;
        }
    }

    public void SimulationStarted(float startTime)
    {
        BoltConsole.Write("Simulation Started");

        // The time elapsed on the server since startTime. It is only logged, and no catch-up steps
        // are run from it.
        float t = BoltNetwork.serverTime - startTime;

        Debug.Log("Simulation SHOULD be at time: " + t);

        simulate = true;
        serverStartTime = startTime;
    }

    public void FixedUpdate()
    {
        if (simulate)
        {
            // Before SimulationStarted the world is never stepped here, so simulationFrame stays
            // where it was.
            world.SimulateForward(1, Time.fixedDeltaTime);
        }

        if (BoltNetwork.isServer)
        {
            // Counts down on the server only. After its first expiry it resets to 2 seconds,
            // although it starts at 1.
            sendStateTimer -= Time.fixedDeltaTime;
            if (sendStateTimer <= 0) {

                sendStateTimer = 2;
            }
        }
    }
}
