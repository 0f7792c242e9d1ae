using UnityEngine;
using RootMotion.Dynamics;

/// <summary>
/// The networked goober. When its entity attaches it joins the slot named by its token. Each frame
/// it walks by its controller, raises onPunch on a punch (one per punchTime), and while ragdolling
/// slides along the ground with the knock it took and gets up after ragdollingGetUpDelay.
/// </summary>
public class NetworkedGooberController : Bolt.EntityBehaviour
{
    public int onlineIndex;
    public int localIndex = -1;
    public ControllerLogicBase controller;
    public CharacterModel model;
    public Animator anim;
    public PuppetMaster ragdoll;
    public ActionVolume actionVolume;
    public GameObject weapon;
    public System.Action onPunch;

    public float speed = 4;
    public float punchTime = 0.5f;
    public float footstepsVolume = 1;
    public bool dead;
    public bool ragdolling;
    public float ragdollingGetUpDelay = 1;
    public bool doSpinRagdoll;
    public bool enableRagdollWhenPastThreshold;
    public bool overrideFacingDirection;
    public Vector3 facingDirectionOverride;
    public Vector3 facingDirection = Vector3.forward;
    public bool dancing;
    private Vector3 ragdollVelocity;
    private float ragdollTimer;
    private float punchTimer;

    /// <summary>
    /// The slot is this machine's when it owns the entity, a remote player's otherwise.
    /// </summary>
    public override void Attached()
    {
        onlineIndex = (entity.attachToken as CharacterCustomization).onlineIndex;
        localIndex = PlayerManager.instance.GetLocalFromOnline(onlineIndex);
        PlayerSlot slot = PlayerManager.instance.players[onlineIndex];
        slot.isLocal = entity.isOwner;
        slot.isOnline = !entity.isOwner;
        GameManagerBase.instance.AddPlayer(onlineIndex, gameObject);
    }

    void Update()
    {
        float dt = Time.deltaTime;
        punchTimer -= dt;
        if (ragdolling)
        {
            transform.position += ragdollVelocity * dt;
            ragdollTimer -= dt;
            if (ragdollTimer <= 0)
            {
                ragdolling = false;
            }
            return;
        }
        if (dead)
        {
            return;
        }
        Vector3 move = controller.GetMovement();
        transform.position += move * speed * dt;
        if (move.magnitude > 0.1f)
        {
            facingDirection = move.normalized;
        }
        if (overrideFacingDirection)
        {
            facingDirection = facingDirectionOverride;
        }
        if (punchTimer <= 0 && controller.GetPunch())
        {
            punchTimer = punchTime;
            if (onPunch != null)
            {
                onPunch();
            }
        }
    }

    public void AttachWeapon(GameObject prefab, Vector3 offset)
    {
        weapon = Instantiate(prefab);
        weapon.transform.parent = transform;
        weapon.transform.localPosition = offset;
    }

    /// <summary>
    /// Knocked over: the goober slides along the ground with velocity until it gets up.
    /// </summary>
    public void EnterRagdoll(Vector3 velocity, bool b)
    {
        ragdolling = true;
        ragdollVelocity = new Vector3(velocity.x, 0, velocity.z);
        ragdollTimer = ragdollingGetUpDelay;
    }

    public void StartDancing()
    {
        dancing = true;
        anim.SetTrigger("Dance");
    }
}
