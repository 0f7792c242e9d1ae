using UnityEngine;

/// <summary>
/// A character body driven by its controller: each frame it moves by GetMovement and jumps on
/// GetJump, falling back to the height it started at. A dead one keeps its velocity.
/// </summary>
public class PhysicalCharacterController : MonoBehaviour
{
    public ControllerLogicBase controller;
    public Camera camera;
    public float speed = 5;
    public float jumpSpeed = 6;
    public float gravity = 20;
    public bool dead;
    public bool ragdolling;
    public Vector3 velocity;
    private float groundY;

    void Start()
    {
        if (controller == null)
        {
            controller = GetComponent<ControllerLogicBase>();
        }
        groundY = transform.position.y;
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (!dead)
        {
            Vector3 move = controller.GetMovement() * speed;
            velocity = new Vector3(move.x, velocity.y, move.z);
            if (controller.GetJump() && transform.position.y <= groundY)
            {
                velocity.y = jumpSpeed;
            }
        }
        velocity.y -= gravity * dt;
        Vector3 p = transform.position + velocity * dt;
        if (p.y <= groundY)
        {
            p.y = groundY;
            velocity.y = 0;
        }
        transform.position = p;
    }

    /// <summary>
    /// The character stops taking input and, with MAINTAIN_VELOCITY, slides on.
    /// </summary>
    public void Die(DeathType type, float a, float b, float c)
    {
        dead = true;
    }
}
