/*
 * Drives an enemy through a per-frame state machine: it wanders to random NavMesh points around
 * its spawn position, pauses to look around, chases the player once seen, and attacks at close
 * range. Update dispatches on currentTask, and each Update method may switch the task for the next
 * frame. CheckSeen supplies the vision test, picks the range by mode (1 for spotting, 2 for
 * combat) and records the player's position for the chase. Attack opens a short window in which
 * OnCollisionStay damages the player through the IHealth event interface. When the linked
 * EnemyHealthComponent reaches zero, the task becomes Dead, which plays the death animation and
 * destroys the NPC and its waypoint object.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityAtoms;

public class AI : MonoBehaviour
{
    /// <summary>
    /// Found by the Player tag in Start; CheckSeen treats a missing player as not seen.
    /// </summary>
    private GameObject pc;
    [SerializeField, Tooltip("NPC head transform")] private GameObject npcHead;
    [SerializeField, Tooltip("NPC Body transform")] private GameObject npcBody;

    [SerializeField, Tooltip("Max Distance a NPC spots a target")]
    private float maxDistance;


    [SerializeField, Tooltip("Max Distance a NPC engages in Combat. Should not be higher than Max Distance")]
    private float combatDistance;

    [SerializeField, Tooltip("Max Distance in a Patrol before the NPC turns in front of a Waypoint"), Range(1, 5)]
    private float patrolDistance;

    [SerializeField, Tooltip("Max vision angle"), Range(1, 180)]
    private float maxAngle;

    [SerializeField, Tooltip("The Time it takes for the NPC to lose interest in a target"), Range(0, 20)]
    private int attentionSpan;

    [SerializeField, Tooltip("The Time it takes for the NPC to attack an Enemy"), Range(0, 20)]
    private int attackTime;

    [SerializeField, Tooltip("Speed of head rotation")]
    private float turnSpeed;

    [SerializeField, Tooltip("Movement speed")]
    private float speed;

    [SerializeField, Tooltip("Radius for the next random Waypoint")]
    private float walkRadius;

    [SerializeField, Tooltip("The damage an NPC can deal with an attack"), Range(0, 10)]
    private int damage;

    [SerializeField, Tooltip("Health of the NPC")] private EnemyHealthComponent enemyHealth;

    [SerializeField, Tooltip("State of Crouching")]
    private BoolVariable isCrouching;

    [SerializeField, Tooltip("Death animation")]
    private AnimationClip deathAnim;


    private Transform moveSpot;
    

    /// <summary>
    /// Spawn position; every random waypoint is sampled within walkRadius of it, so patrols stay
    /// around where the NPC started.
    /// </summary>
    private Vector3 anchor;

    private float anglePlayer, distancePlayer;
    private RaycastHit vision;
    /// <summary>
    /// Player position from the last ray that reached the player; Following walks toward it, so the
    /// NPC heads to where it last saw the player after losing sight.
    /// </summary>
    private Vector3 lastKnownPosition;

    private float distance;

    private NavMeshAgent agent;
    private float timeCounter, elapsedLookTime;

    private bool isAttacking;

    public AiTask currentTask;
    private float elapsedFollowTime, elapsedAttackTime;

    /// <summary>
    /// Seconds spent in Looking at a reached waypoint before returning to Idle to pick a new one.
    /// </summary>
    public float maxLookTime = 2f;

    private static readonly int IsIdle = Animator.StringToHash("isIdle");
    private static readonly int IsAttacking = Animator.StringToHash("isAttacking");
    private static readonly int IsMoving = Animator.StringToHash("isMoving");
    private static readonly int IsDead = Animator.StringToHash("isDead");

    private Animator anim;


    private bool isDying;

    // Start is called before the first frame update
    void Start()
    {
        pc = GameObject.FindWithTag("Player");
        
        //create moveSpot in the same scene as this AI
        GameObject _moveSpot = new GameObject();
        // A new GameObject is created in the active scene, so it is moved to keep the waypoint
        // with this NPC's scene.
        UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(_moveSpot,gameObject.scene);
        moveSpot = _moveSpot.transform;
        
        
        agent = GetComponent<NavMeshAgent>();
        agent.speed = speed;
        anchor = transform.position;

        anim = GetComponent<Animator>();
        anim.SetBool(IsIdle, true);
        anim.SetBool(IsAttacking, false);
        anim.SetBool(IsMoving, false);
        anim.SetBool(IsDead, false);
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame; Die only sets the task, and UpdateDead guards against running the
        // death sequence twice.
        if (enemyHealth.Health <= 0)
        {
            Die();
        }

        switch (currentTask)
        {
            case AiTask.Idle:
                UpdateIdle();
                break;
            case AiTask.Moving:
                UpdateMoving();
                break;
            case AiTask.Looking:
                UpdateLooking();
                break;
            case AiTask.Following:
                UpdateFollowing();
                break;
            case AiTask.Attacking:
                UpdateAttacking();
                break;
            case AiTask.Dead:
                UpdateDead();
                break;
            default:
                UpdateIdle();
                break;
        }

        // LookRotation of a zero vector is undefined, so the body only turns while the agent is
        // moving, easing toward the travel direction at turnSpeed.
        if (agent.velocity.sqrMagnitude <= float.Epsilon)
        {
            return;
        }

        var newRot = Quaternion.LookRotation(agent.velocity.normalized);
        if (agent.velocity.normalized == Vector3.zero)
        {
            return; 
        }

        npcBody.transform.rotation =
            Quaternion.Slerp(npcBody.transform.rotation, newRot, turnSpeed * Time.deltaTime);
    }

    private void UpdateDead()
    {
        if (isDying)
        {
            return;
        }

        isDying = true;
        anim.SetBool(IsIdle, false);
        anim.SetBool(IsMoving, false);
        anim.SetBool(IsAttacking, false);
        anim.SetBool(IsDead, true);
        // Pointing the destination at the body's own position halts the agent where it fell.
        agent.destination = npcBody.transform.position;
        // The extra 0.1 seconds lets the death clip finish; the waypoint is a separate object, so
        // it is destroyed on the same timer.
        Destroy(gameObject, deathAnim.length + 0.1f);
        Destroy(moveSpot.gameObject, deathAnim.length + 0.1f);
    }

    private void UpdateIdle()
    {
        // Runs every idle frame, so a failed waypoint search simply retries next frame. The
        // sighting check comes after it and overrides the switch to Moving when both happen in one
        // frame.
        agent.enabled = true;
        elapsedFollowTime = 0f;
        if (NewMoveSpot())
        {
            anim.SetBool(IsIdle, false);
            anim.SetBool(IsMoving, true);
            currentTask = AiTask.Moving;
        }

        if (!CheckSeen(1)) return;
        anim.SetBool(IsIdle, false);
        anim.SetBool(IsMoving, true);
        currentTask = AiTask.Following;
    }

    private void UpdateMoving()
    {
        // Getting within patrolDistance of the destination counts as arrival; with patrolDistance
        // 2, the NPC stops and looks around once it is 1.9 units away.
        if (Vector3.Distance(transform.position, agent.destination) < patrolDistance)
        {
            anim.SetBool(IsMoving, false);
            anim.SetBool(IsIdle, true);
            currentTask = AiTask.Looking;
            elapsedLookTime = 0f;
        }

        if (CheckSeen(1))
        {
            currentTask = AiTask.Following;
        }
    }

    private void UpdateLooking()
    {
        elapsedLookTime += Time.deltaTime;
        if (CheckSeen(1))
        {
            anim.SetBool(IsIdle, false);
            anim.SetBool(IsMoving, true);
            currentTask = AiTask.Following;
        }

        // With maxLookTime 2 at 60 fps, about 120 frames pass before Idle picks a new waypoint.
        if (elapsedLookTime > maxLookTime)
        {
            currentTask = AiTask.Idle;
        }
    }

    private void UpdateFollowing()
    {
        elapsedFollowTime += Time.deltaTime;

        // The timer is not reset by a sighting, so the chase ends only once the player is unseen
        // and attentionSpan seconds have passed since Idle last cleared it.
        if (!CheckSeen(1) && elapsedFollowTime > attentionSpan)
        {
            elapsedFollowTime = 0f;
            anim.SetBool(IsMoving, false);
            anim.SetBool(IsIdle, true);
            currentTask = AiTask.Idle;
        }

        if (CheckSeen(2))
        {
            anim.SetBool(IsMoving, false);
            anim.SetBool(IsAttacking, true);
            currentTask = AiTask.Attacking;
        }

        // Set every frame, so the agent keeps tracking the newest sighting.
        agent.destination = lastKnownPosition;
    }

    private void UpdateAttacking()
    {
        // Time accumulates only while the player stays in combat view. isAttacking is cleared on
        // each of these frames, so the damage window opened by Attack lasts until the next frame's
        // update. With attackTime 2, one Attack fires about every 2 seconds of continuous view.
        if (CheckSeen(2))
        {
            elapsedAttackTime += Time.deltaTime;
            isAttacking = false;
            if (elapsedAttackTime < attackTime) return;
            Attack();
            anim.SetBool(IsAttacking, false);
            anim.SetBool(IsMoving, true);
            return;
        }

        currentTask = AiTask.Following;
    }


    private void Attack()
    {
        isAttacking = true;
        anim.SetBool(IsMoving, false);
        anim.SetBool(IsAttacking, true);
        elapsedAttackTime = 0;
        // Lunges toward a point two units ahead of where the body faces.
        agent.destination = transform.position + npcBody.transform.forward * 2;
    }

    private bool CheckSeen(int mode)
    {
        

        var bodyTransform = npcBody.transform;
        var enemyForward = bodyTransform.forward;
        var enemyPos = bodyTransform.position;
        if (pc == null)
        {
            return false;
        }

        var playerPos = pc.transform.position;


        anglePlayer = Vector3.SignedAngle(enemyForward, -enemyPos + playerPos, enemyForward);
        
        distancePlayer = Vector3.Distance(enemyPos, playerPos);

        vision = new RaycastHit();
        
        Debug.DrawRay(enemyPos,moveSpot.position - enemyPos,Color.red);

        // Mode 1 uses maxDistance; any other mode uses combatDistance.
        distance = mode == 1 ? maxDistance : combatDistance;
        // Crouching halves the range only while the NPC is not already chasing or fighting; for
        // example, a maxDistance of 10 becomes 5 for a patrolling NPC.
        if (isCrouching != null && isCrouching.Value && currentTask != AiTask.Attacking && currentTask != AiTask.Following)
        {
            distance *= .5f;
        }


        if (!(distancePlayer < distance)) return false;
        // The ray runs from the head toward the player with no length limit; the first hit must be
        // tagged Player, so anything in between blocks sight, and Interactive objects are rejected
        // explicitly.
        if (!Physics.Raycast(npcHead.transform.position, -(npcHead.transform.position - playerPos), out vision))
        {
            return false;
        }

        if (vision.collider.CompareTag("Interactive"))
        {
            return false;
        }

        if (!vision.collider.CompareTag("Player"))
        {
            return false;
        }


        // Recorded once the ray reaches the player, before the angle test, so the chase target
        // updates even when the result is false.
        lastKnownPosition = pc.transform.position;
        return anglePlayer < maxAngle;
    }


    private bool NewMoveSpot()
    {
        NavMeshPath path = new NavMeshPath();
        // Takes a random point inside a sphere of walkRadius around the anchor and snaps it to the
        // nearest NavMesh position within walkRadius; the area mask 1 restricts the search to the
        // first NavMesh area.
        if (NavMesh.SamplePosition(anchor + Random.insideUnitSphere * walkRadius, out var newSpot, walkRadius,
            1))
        {
            moveSpot.position = newSpot.position;
        }
        else
        {
            return false;
        }

        var destination = newSpot.position;
        agent.CalculatePath(destination, path);
        agent.destination = destination;
        Debug.DrawLine(transform.position, destination, Color.red, 10);
        // Only a complete path counts as success; otherwise Idle retries next frame, although the
        // destination has already been assigned.
        if (path.status != NavMeshPathStatus.PathComplete)
        {
            return false;
        }

        agent.path = path;
        var allCorners = agent.path.corners;
        for (int i = 1; i < allCorners.Length; i++)
        {
            Debug.DrawLine(allCorners[i - 1], allCorners[i], Color.magenta, 10);
        }


        return true;
    }

    private void OnCollisionStay(Collision other)
    {
        if (currentTask != AiTask.Attacking)
        {
            return;
        }

        if (!isAttacking)
        {
            return;
        }

        if (!other.collider.CompareTag("Player"))
        {
            return;
        }


        // Sent to the tagged player object through its IHealth handler on each physics contact
        // step while the attack window is open.
        ExecuteEvents.Execute<IHealth>(pc, null, (x, y) => { x.Damage(damage); });
    }

    private void Die()
    {
        currentTask = AiTask.Dead;
    }

    public enum AiTask
    {
        Idle,
        Moving,
        Looking,
        Following,
        Attacking, 
        Dead
    }
}
