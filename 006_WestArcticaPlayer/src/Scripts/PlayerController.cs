/*
 * Drives a Rigidbody-based character from Unity Input System gameplay callbacks. The On* handlers
 * store input in private flags and fields, and FixedUpdate turns that state into gravity,
 * camera-relative movement and collider resizing each physics step. Timed actions such as jump,
 * dodge, weapon toggle and interactions run as coroutines: each raises a busy flag and a matching
 * shared player-state value, waits about the animation clip's length, then lowers both, and the
 * busy flags keep the input handlers from starting the action again. Shared state lives in the
 * serialized playerState object, which also feeds back here, for example through canSprint and
 * isAiming. The public bool-taking methods let outside code trigger death, hit and interaction
 * animations, or switch gameplay input off and on.
 */
using UnityAtoms;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Registered as the callback target for the Gameplay action map, so the Input System calls each
/// On* method when its action's phase changes.
/// </summary>
public class PlayerController : MonoBehaviour, InputActionsAsset.IGameplayActions
{
    #region Player State Values
    [Header("Player State Values")]
    [SerializeField] private PlayerStateMachine playerState;
    #endregion
    #region Player Childrens
    [Header("Movement")]
    [SerializeField] private SphereCollider playerFeet;
    #endregion
    #region Movement Attributes
    /// <summary>
    /// Units per second at full stick deflection; SlowDownOnHit scales this and sprintSpeed for a
    /// limited time.
    /// </summary>
    [SerializeField] private float walkSpeed;
    [SerializeField] private float sprintSpeed;
    /// <summary>
    /// Smoothing time passed to SmoothDampAngle; ModifiedSmoothTime stretches it while airborne.
    /// </summary>
    [SerializeField, Range(0.0f, 0.5f)] private float turnSmoothTime;
    [SerializeField, Range(0.0f, 0.5f)] private float speedSmoothTime;
    /// <summary>
    /// Divides the smoothing times while airborne: 0.5 doubles them, and 0 turns them into
    /// float.MaxValue, so speed and heading barely change in the air.
    /// </summary>
    [SerializeField, Range(0f, 1f)] private float airControlPercentage;
    /// <summary>
    /// Steepest ground angle, in degrees from world up, that SlopeIsWalkable accepts.
    /// </summary>
    [SerializeField, Range(0f, 90f)] private float maxTerrainWalkAngle;
    #endregion
    #region Jump Attributes
    [Header("Jump")]
    [SerializeField] private float jumpForwardHeight;
    [SerializeField] private float jumpForwardDistance;
    [SerializeField] private float jumpStandingHeight;
    [SerializeField] private float fallMultiplier;
    #endregion
    #region Dodge Attributes
    [Header("Dodge")]
    [SerializeField] private float dodgeDistance;
    #endregion
    #region Weapon Attributes
    [Header("Weapon")]
    [SerializeField] private RangedWeapon rangedWeapon;
    [SerializeField] private float bowAimWalkSpeed;
    [SerializeField] private float bowAimTurnSmoothTime;
    [SerializeField, Range(0f, 0.5f)] private float bowAimWalkSpeedSmoothTime;
    /// <summary>
    /// Cooldown in seconds after an arrow is shot before another draw may start.
    /// </summary>
    [SerializeField] private float canFireAgainWaitTime; 
    #endregion
    #region Player Action Animations
    [Header("Player Action Animations")]
    [SerializeField] private AnimationClip standingJumpAnim;
    [SerializeField] private AnimationClip runningJumpAnim;
    [SerializeField] private AnimationClip dodgeAnim;
    [SerializeField] private AnimationClip armWeaponAnim;
    [SerializeField] private AnimationClip disarmWeaponAnim;
    [SerializeField] private AnimationClip interactAnim;
    [SerializeField] private AnimationClip pickUpAnim;
    [SerializeField] private AnimationClip onHitAnim;
    #endregion
    #region Player Variables
    private Transform playerTransform;
    private Rigidbody playerBody;
    private CapsuleCollider playerCollider;
    /// <summary>
    /// Rest height and center captured in Awake; ColliderInSyncWithAnimation restores them whenever
    /// no resizing state is active.
    /// </summary>
    private float playerColliderHeight;
    private Vector3 playerColliderCenter;
    private Transform cameraTransform;

    private Vector2 playerMoveDirection;
    /// <summary>
    /// Only y is ever written, so x and z stay zero and PlayerBodyRotation produces a yaw-only
    /// rotation.
    /// </summary>
    private Vector3 playerRotationHelper;
    private float targetSpeed;
    /// <summary>
    /// Velocity state that SmoothDampAngle and SmoothDamp carry from one step to the next; it must
    /// live in fields for the smoothing to continue across steps.
    /// </summary>
    private float turnSmoothVelocity;
    private float speedSmoothVelocity;
    private float currentSpeed;
    private LayerMask groundMask;
    private GameObject projectileSpawnPoint;

    /// <summary>
    /// Filled as a side effect of OnSlope's raycast and read afterwards by ApplyGravity and
    /// DefaultMovement, so each read depends on SlopeIsWalkable having just run.
    /// </summary>
    private RaycastHit hitInfo;
    private InputActionsAsset inputActions;

    /// <summary>
    /// Animator parameter hashes, computed once so that per-step calls skip string lookups; the
    /// strings must match the Animator Controller's parameter names.
    /// </summary>
    private static readonly int MoveZ = Animator.StringToHash("MoveZ");
    private static readonly int MoveX = Animator.StringToHash("MoveX");
    private static readonly int IsSprinting = Animator.StringToHash("isSprinting");
    private static readonly int IsCrouching = Animator.StringToHash("isCrouching");
    private static readonly int IsBowArmed = Animator.StringToHash("isBowArmed");
    private static readonly int IsAiming = Animator.StringToHash("isAiming");
    private static readonly int IsInDialog = Animator.StringToHash("isInDialog");
    private static readonly int IsDead = Animator.StringToHash("isDead");


    private static readonly int TriggerRunningJump  = Animator.StringToHash("triggerRunningJump");
    private static readonly int TriggerStandingJump = Animator.StringToHash("triggerStandingJump");
    private static readonly int TriggerCrouchJump   = Animator.StringToHash("triggerCrouchJump");
    private static readonly int TriggerDodge        = Animator.StringToHash("triggerDodge");
    private static readonly int TriggerInteract     = Animator.StringToHash("triggerInteract");
    private static readonly int TriggerPickUp       = Animator.StringToHash("triggerPickUp");
    private static readonly int TriggerDie          = Animator.StringToHash("triggerDie");
    private static readonly int TriggerDieByAnimal  = Animator.StringToHash("triggerDieByAnimal");
    private static readonly int TriggerOnHit        = Animator.StringToHash("triggerOnHit");
    private static readonly int TriggerShootArrow = Animator.StringToHash("triggerShootArrow");
    private static readonly int TriggerPullBowString = Animator.StringToHash("triggerPullBowString");


    /// <summary>
    /// Full-path state hashes, including the layer name, compared against fullPathHash in
    /// ColliderInSyncWithAnimation.
    /// </summary>
    private static readonly int StandingJumpState = Animator.StringToHash("Base Layer.StandingJump");
    private static readonly int RunningJumpState = Animator.StringToHash("Base Layer.RunningJump");
    private static readonly int DodgeState = Animator.StringToHash("Base Layer.Dodge");
    private static readonly int CrouchedLocomotionState = Animator.StringToHash("Base Layer.CrouchedLocomotion");
    private static readonly int CrouchedArmedLocomotionState = Animator.StringToHash("Base Layer.CrouchedArmedBowLocomotion");

    /// <summary>
    /// Float parameters read back from the Animator to size the collider during jump, dodge and
    /// crouch states.
    /// </summary>
    private static readonly int ColliderHeight = Animator.StringToHash("ColliderHeight");
    private static readonly int ColliderCenter = Animator.StringToHash("ColliderCenter");

    /// <summary>
    /// sneakToggled and armedToggled flip on each press, while the *InUse flags stay true for as
    /// long as their action's coroutine runs.
    /// </summary>
    private bool sneakToggled;
    private bool armedToggled;
    private bool sprintButtonHeld;
    private bool aimButtonHeld;
    private bool interactInUse;
    private bool jumpInUse;
    private bool drawWeaponInUse;
    private bool dodgeInUse;
    private bool gamePaused;
    private bool attackInUse;
    /// <summary>
    /// Track the attack button's press and release; the draw coroutines wait for attackCanceled
    /// before firing the arrow.
    /// </summary>
    private bool attackStarted;
    private bool attackCanceled;
    private bool hitAnimationLock;
    /// <summary>
    /// canDrawBow changes only through EnableCanDrawBow and DisableCanDrawBow, and BowAttack picks
    /// DrawWithDelay while it is false; canUseAttack is false during the cooldown after a shot.
    /// </summary>
    private bool canDrawBow = true;
    private bool canUseAttack = true;
    /// <summary>
    /// Handle to the running draw coroutine, kept so OnAim can stop it when aiming is released.
    /// </summary>
    private Coroutine drawRoutine;
    private Animator anim;
    #endregion
    #region Unity Methods
    private void OnEnable()
    {
        // ??= reuses the same asset across disable and enable cycles instead of building new
        // action maps.
        inputActions ??= new InputActionsAsset();
        // Routes every Gameplay action to the matching On* method of this component.
        inputActions.Gameplay.SetCallbacks(this);
        inputActions.Gameplay.Enable();
    }

    private void Awake()
    {
        playerTransform = transform;

        playerBody = GetComponent<Rigidbody>();

        playerCollider = GetComponent<CapsuleCollider>();
        playerColliderHeight = playerCollider.height;
        playerColliderCenter = playerCollider.center;

        // The movement methods read cameraTransform on every physics step, so a main camera has to
        // exist when Awake runs.
        if (Camera.main != null)
            cameraTransform = Camera.main.transform;
        anim = GetComponent<Animator>();

        // Clears these shared flags at startup so that no earlier value is still set.
        playerState.isDrawingWeapon.Value = false;
        playerState.isInDialog.Value = false;
    }

    private void Start()
    {
        // Ground checks and shooting depend on these two lookups; if no object has the
        // ProjectileSpawnPoint tag, projectileSpawnPoint stays null.
        groundMask = LayerMask.GetMask("Ground");
        projectileSpawnPoint = GameObject.FindWithTag("ProjectileSpawnPoint");
    }

    private void FixedUpdate()
    {
        // ApplyGravity runs before Move, and Move's own SlopeIsWalkable call refreshes hitInfo
        // before it picks the movement direction.
        ApplyGravity();
        Move();
        ColliderInSyncWithAnimation();
    }

    private void OnDisable()
    {
        inputActions.Gameplay.Disable();
    }
    #endregion


    #region New Input
    public void OnMove(InputAction.CallbackContext context)
    {
        // Each axis lies in [-1, 1]; on cancel the vector is forced to zero so the character
        // stops.
        playerMoveDirection = context.ReadValue<Vector2>();
        if (context.canceled)
            playerMoveDirection = Vector2.zero;
    }

    public void OnLook(InputAction.CallbackContext context)
    {
    }

    public void OnJump(InputAction.CallbackContext context)
    {
        // A jump is refused while another jump or a dodge is running, while aiming, or when the
        // feet sphere touches no ground.
        if (!context.performed || jumpInUse || dodgeInUse || aimButtonHeld || !Grounded()) return;
        InitiateJump();
    }

    public void OnDodge(InputAction.CallbackContext context)
    {
        if (!context.performed || dodgeInUse || !Grounded()) return;
        InitiateDodge();
    }

    public void OnInteract(InputAction.CallbackContext context)
    {
        if (!context.performed || interactInUse || !Grounded()) return;
    }

    public void OnSneak(InputAction.CallbackContext context)
    {
        // Each performed press flips crouch on or off.
        if (!context.performed || !Grounded()) return;
        InitiateSneak();
    }

    public void OnArmWeapon(InputAction.CallbackContext context)
    {
        // Arming or disarming is refused while a weapon toggle is still running or while aiming.
        if (!context.performed || drawWeaponInUse || !Grounded() || playerState.isAiming.Value) return;
        InitiateDrawWeapon();
    }

    public void OnAttack(InputAction.CallbackContext context)
    {
        // Attack input counts only while the bow is armed and the aim button is held, and every
        // phase (started, performed, canceled) is passed on.
        if (!armedToggled || !aimButtonHeld || rangedWeapon == null) return;
        InitiateAttack(context);
    }

    public void OnSprint(InputAction.CallbackContext context)
    {
        // Only records whether the button is held; MovementAnimation decides whether sprinting
        // actually happens.
        if (context.started)
            sprintButtonHeld = true;
        if (context.canceled)
            sprintButtonHeld = false;
    }

    public void OnAim(InputAction.CallbackContext context)
    {
        // InitiateAim gets true on performed and false on every other phase, canceled included.
        if (!armedToggled) return;
        InitiateAim(context.performed);
        // Releasing aim resets the attack bookkeeping and stops any draw coroutine, so a
        // half-drawn shot never reaches ShootArrow.
        if (context.canceled)
        {
            attackStarted = false;
            attackInUse = false;
            canUseAttack = true;
            playerState.isAttacking.Value = false;
            playerState.isPullingBowString.Value = false;
            if (drawRoutine != null) StopCoroutine(drawRoutine);
        }
    }

    public void OnPause(InputAction.CallbackContext context)
    {
        if (!context.performed) return;
        InitiatePause();
    }

    public void OnMap(InputAction.CallbackContext context)
    {
    }
    #endregion

    #region Character Movement Functions
    private void Move()
    {
        // Aim movement applies only while armed and aiming; otherwise the character moves freely
        // relative to the camera.
        if (armedToggled && playerState.isAiming.Value) BowAimMovement();
        else DefaultMovement();
        MovementAnimation();
    }

    private void BowAimMovement()
    {
        var fromRotation = playerBody.rotation;
        var toRotation = cameraTransform.rotation;
        // Slerp with t = fixedDeltaTime × bowAimTurnSmoothTime: with 0.02 s steps and a value of
        // 10, each step covers 20% of the remaining angle to the camera's rotation.
        playerBody.MoveRotation(Quaternion.Slerp(fromRotation, toRotation, Time.fixedDeltaTime * bowAimTurnSmoothTime));

        // Speed scales with stick deflection, so a half-pushed stick gives half of
        // bowAimWalkSpeed.
        targetSpeed = bowAimWalkSpeed * playerMoveDirection.magnitude;
        currentSpeed = Mathf.SmoothDamp(currentSpeed, targetSpeed, ref speedSmoothVelocity, ModifiedSmoothTime(bowAimWalkSpeedSmoothTime));
        // Moves along the body's own axes, so x strafes and y walks forward or back while the body
        // faces the camera.
        playerBody.MovePosition(playerTransform.position + currentSpeed * Time.fixedDeltaTime * (playerMoveDirection.x * playerTransform.right + playerMoveDirection.y * playerTransform.forward));
    }

    private void DefaultMovement()
    {
        if (playerMoveDirection != Vector2.zero)
        {
            // Atan2(x, y) measures the stick angle clockwise from forward, e.g. (1, 0) gives 90°;
            // adding the camera's yaw makes the input camera-relative.
            float targetRotation = Mathf.Atan2(playerMoveDirection.x, playerMoveDirection.y) * Mathf.Rad2Deg + cameraTransform.eulerAngles.y;
            // Only yaw is smoothed: Vector2.up becomes a Vector3 with just y set, so the body
            // stays upright.
            playerBody.MoveRotation
                (Quaternion.Euler
                    (Vector2.up * Mathf.SmoothDampAngle(playerBody.rotation.eulerAngles.y, targetRotation,
                        ref turnSmoothVelocity, ModifiedSmoothTime(turnSmoothTime))));
        }

        // Sprint speed applies only when the shared isSprinting flag, set by the previous
        // MovementAnimation call, is true and the character is not crouched.
        targetSpeed = playerState.isSprinting.Value && !sneakToggled ? sprintSpeed * playerMoveDirection.magnitude :
            walkSpeed * playerMoveDirection.magnitude;
        currentSpeed = Mathf.SmoothDamp(currentSpeed, targetSpeed, ref speedSmoothVelocity, ModifiedSmoothTime(speedSmoothTime));

        var playerPosition = playerTransform.position;
        // On a walkable slope, Cross(right, ground normal) is the forward direction lying in the
        // ground plane, so the character follows the slope; on flat ground it equals plain
        // forward. Otherwise the character moves along its forward axis.
        playerBody.MovePosition(SlopeIsWalkable() ?
            playerPosition + currentSpeed * Time.fixedDeltaTime * Vector3.Cross(transform.right,hitInfo.normal) :
            playerPosition + currentSpeed * Time.fixedDeltaTime * playerTransform.forward);
    }

    private void MovementAnimation()
    {
        anim.SetFloat(MoveZ, playerMoveDirection.y);
        anim.SetFloat(MoveX, playerMoveDirection.x);

        // Sprinting needs the button held, the shared canSprint flag, more than 75% stick
        // deflection and no aim button held; at a deflection of 0.7 the character walks even with
        // sprint held.
        playerState.isSprinting.Value = sprintButtonHeld && playerState.canSprint.Value &&
                                        playerMoveDirection.magnitude > 0.75f && !aimButtonHeld;
        anim.SetBool(IsSprinting, playerState.isSprinting.Value);

        // Starting a sprint while crouched ends the crouch.
        if (!sneakToggled || !playerState.isSprinting.Value) return;
        sneakToggled = !sneakToggled;
        playerState.isSneaking.Value = sneakToggled;
        anim.SetBool(IsCrouching, sneakToggled);
    }

    private void ColliderInSyncWithAnimation()
    {
        // Reads the base layer's current state once per step; during a transition the rest
        // collider is used.
        var currentState = anim.GetCurrentAnimatorStateInfo(0).fullPathHash;

        // The standing jump, dodge and both crouch states take the height from the Animator and
        // put the center at half height, which keeps the capsule's bottom at the transform origin;
        // the running jump also reads its center from the Animator.
        if (currentState == StandingJumpState && !anim.IsInTransition(0))
        {
            playerCollider.height = anim.GetFloat(ColliderHeight);
            playerCollider.center = new Vector3(0, playerCollider.height / 2, 0);
        }
        else if (currentState == RunningJumpState && !anim.IsInTransition(0))
        {
            playerCollider.height = anim.GetFloat(ColliderHeight);
            playerCollider.center = new Vector3(0, anim.GetFloat(ColliderCenter), 0);
        }
        else if (currentState == DodgeState && !anim.IsInTransition(0))
        {
            playerCollider.height = anim.GetFloat(ColliderHeight);
            playerCollider.center = new Vector3(0, playerCollider.height / 2, 0);
        }
        else if (currentState == CrouchedLocomotionState && !anim.IsInTransition(0))
        {
            playerCollider.height = anim.GetFloat(ColliderHeight);
            playerCollider.center = new Vector3(0, playerCollider.height / 2, 0);
        }
        else if (currentState == CrouchedArmedLocomotionState && !anim.IsInTransition(0))
        {
            playerCollider.height = anim.GetFloat(ColliderHeight);
            playerCollider.center = new Vector3(0, playerCollider.height / 2, 0);
        }
        else
        {
            playerCollider.height = playerColliderHeight;
            playerCollider.center = playerColliderCenter;
        }
    }
    #endregion

    #region Physics and Gravity Functions
    private void ApplyGravity()
    {
        // On walkable ground, full-strength gravity pushes straight into the surface along the
        // ground normal, so it has no part along the slope; in the air or on steep ground, normal
        // world gravity applies.
        Vector3 gravity = Grounded() && SlopeIsWalkable()
            ? -hitInfo.normal * Physics.gravity.magnitude
            : Physics.gravity;
        playerBody.AddForce(gravity, ForceMode.Force);

        // While falling, adds downward acceleration of sqrt(2·|g|·jumpForwardHeight) ×
        // fallMultiplier; g = -9.81, height 2 and multiplier 1 give about 6.26 m/s² extra.
        if (playerBody.velocity.y < 0)
            playerBody.AddForce(Mathf.Sqrt(Mathf.Abs(2 * Physics.gravity.y * jumpForwardHeight)) * fallMultiplier * -transform.up, ForceMode.Acceleration);
    }
    #endregion



    private bool Grounded()
    {
        // Overlap test of the feet sphere against the Ground layer only.
        return Physics.CheckSphere(playerFeet.transform.position, playerFeet.radius, groundMask);
    }

    private bool OnSlope(Vector3 from, Vector3 towards, float checkDistance)
    {
        // Stores the hit in the shared hitInfo field as a side effect.
        return Physics.Raycast(from, towards, out hitInfo, checkDistance, groundMask);
    }

    private bool SlopeIsWalkable()
    {
        // Casts 5 units down from the feet and compares the hit normal with world up, so a 30°
        // slope passes with a 45° limit; a miss counts as not walkable.
        return OnSlope(playerFeet.transform.position, Vector3.down, 5f) &&
               Vector3.Angle(hitInfo.normal, -Physics.gravity.normalized) < maxTerrainWalkAngle;
    }

    private float ModifiedSmoothTime(float smoothTime)
    {
        // On the ground the configured time is kept; in the air, an airControlPercentage of 0.25
        // turns 0.1 s into 0.4 s.
        if (Grounded()) return smoothTime;
        return airControlPercentage > 0 ? smoothTime / airControlPercentage : float.MaxValue;
    }

    #region Player Actions Initiation/Cancel Functions
    private void InitiateJump()
    {
        // Jumping makes a crouched character stand up first.
        if (sneakToggled)
        {
            sneakToggled = !sneakToggled;
            playerState.isSneaking.Value = sneakToggled;
            anim.SetBool(IsCrouching, sneakToggled);
        }

        // Stick input picks the running jump and no input the standing jump, each with its clip
        // length; the busy window is 0.55 s shorter than the standing clip and 0.05 s longer than
        // the running clip.
        int jumpType = playerMoveDirection == Vector2.zero ? TriggerStandingJump : TriggerRunningJump;
        float length = playerMoveDirection == Vector2.zero ? standingJumpAnim.length : runningJumpAnim.length;
        float adjust = playerMoveDirection == Vector2.zero ? -0.55f : 0.05f;
        StartCoroutine(TriggerAnimationAndSetFlag(jumpType, length, adjust, result => { jumpInUse = result; },
            result => { playerState.isJumping.Value = result; }));
    }

    private void InitiateDodge()
    {
        // The dodge busy window ends 0.5 s before the dodge clip does.
        StartCoroutine(TriggerAnimationAndSetFlag(TriggerDodge, dodgeAnim.length, -0.5f, result => { dodgeInUse = result; },
            result => { playerState.isDodging.Value = result; }));
    }

    private void InitiateSneak()
    {
        sneakToggled = !sneakToggled;
        playerState.isSneaking.Value = sneakToggled;
        anim.SetBool(IsCrouching, sneakToggled);
    }

    private void InitiateDrawWeapon()
    {
        // armedToggled flips at once, so the aim and attack handlers see the new state before the
        // animation ends; the busy window is the clip length plus 0.7 s.
        armedToggled = !armedToggled;
        playerState.isDrawingWeapon.Value = armedToggled;
        float length = armedToggled ? armWeaponAnim.length : disarmWeaponAnim.length;
        StartCoroutine(ToggleAnimationAndSetFlag(IsBowArmed, length, 0.7f, armedToggled,
            result => { drawWeaponInUse = result; }, result => { playerState.weaponDrawing.Value = result; }));
    }

    private void InitiateAim(bool contextValue)
    {
        // aimButtonHeld updates at once, even when applying the aim is put off.
        aimButtonHeld = contextValue;

        // During a jump the shared aim state waits for the jump to end.
        if (jumpInUse)
        {
            StartCoroutine(AimJumpSuspend(contextValue));
            return;
        }

        playerState.isAiming.Value = contextValue;
        anim.SetBool(IsAiming, contextValue);
    }

    private void InitiateAttack(InputAction.CallbackContext context)
    {
        // started marks a press and canceled a release; BowAttack runs on every phase but acts
        // only when a press is pending, no draw is active and the cooldown is over.
        if (context.started)
        {
            attackStarted = true;
            attackCanceled = false;
        }

        if (context.canceled)
        {
            attackStarted = false;
            attackCanceled = true;
        }

        BowAttack();
    }

    private void BowAttack()
    {
        if (attackInUse || !attackStarted || !canUseAttack) return;
        // The handle is stored so OnAim can stop the draw.
        drawRoutine = StartCoroutine(!canDrawBow ? DrawWithDelay() : DrawNormal());
    }

    private void DrawBowString()
    {
        rangedWeapon.Draw();
        playerState.isAttacking.Value = true;
        playerState.isPullingBowString.Value = true;
        anim.SetTrigger(TriggerPullBowString);
    }

    private void ShootArrow()
    {
        rangedWeapon.Shoot(projectileSpawnPoint.transform, cameraTransform);
        playerState.isAttacking.Value = false;
        playerState.isPullingBowString.Value = false;
        anim.SetTrigger(TriggerShootArrow);
    }

    private void InitiatePause()
    {
        // While paused, the whole Gameplay map is disabled except Pause, so the same button can
        // resume.
        gamePaused = !gamePaused;
        playerState.isPausingGame.Value = gamePaused;
        if (gamePaused)
        {
            inputActions.Gameplay.Disable();
            inputActions.Gameplay.Pause.Enable();
            return;
        }
        inputActions.Gameplay.Enable();
    }
    #endregion

    #region Jumps/Dodge
    /// <summary>
    /// Launch speed for an apex height h is sqrt(2·|g|·h), applied as a velocity change that
    /// ignores mass; h = 1.2 with g = -9.81 gives about 4.85 m/s upward.
    /// </summary>
    private void StandingJump()
    {
        playerBody.AddForce(transform.up * Mathf.Sqrt(Mathf.Abs(2 * Physics.gravity.y * jumpStandingHeight)), ForceMode.VelocityChange);
    }

    private void ForwardJump()
    {
        playerBody.AddForce(transform.up * Mathf.Sqrt(Mathf.Abs(2 * Physics.gravity.y * jumpForwardHeight)), ForceMode.VelocityChange);
        // Horizontal speed uses the same square-root formula with jumpForwardDistance in place of
        // the height.
        playerBody.AddForce(transform.forward * Mathf.Sqrt(Mathf.Abs(2 * Physics.gravity.y * jumpForwardDistance)), ForceMode.VelocityChange);
    }

    private void DodgeRoll()
    {
        playerBody.AddForce(transform.forward * Mathf.Sqrt(Mathf.Abs(2 * Physics.gravity.y * dodgeDistance)), ForceMode.VelocityChange);
    }

    private void CrouchingJump()
    {
        playerBody.AddForce(transform.up * Mathf.Sqrt(Mathf.Abs(2 * Physics.gravity.y * jumpStandingHeight)), ForceMode.VelocityChange);
    }
    #endregion
    #region Bow Aim Functions
    private void EnableCanDrawBow()
    {
        canDrawBow = true;
    }

    private void DisableCanDrawBow()
    {
        canDrawBow = false;
    }
    #endregion
    #region Coroutines
    /// <summary>
    /// Shared pattern for timed actions: raise both flags, fire the trigger, wait duration +
    /// durationAdjust seconds, then lower both. The callbacks let one routine drive any private
    /// flag together with any shared state value.
    /// </summary>
    private System.Collections.IEnumerator TriggerAnimationAndSetFlag(int hash, float duration, float durationAdjust, System.Action<bool> flagToSet, System.Action<bool> playerStateValue)
    {
        flagToSet(true);
        playerStateValue(true);
        anim.SetTrigger(hash);
        yield return new WaitForSeconds(duration + durationAdjust);
        flagToSet(false);
        playerStateValue(false);
    }

    /// <summary>
    /// Same as above, but it sets a bool parameter instead of a trigger, so the Animator holds the
    /// armed or unarmed pose.
    /// </summary>
    private System.Collections.IEnumerator ToggleAnimationAndSetFlag(int hash, float duration, float durationAdjust, bool toggleValue, System.Action<bool> flagToSet, System.Action<bool> playerStateValue)
    {
        flagToSet(true);
        playerStateValue(true);
        anim.SetBool(hash, toggleValue);
        yield return new WaitForSeconds(duration + durationAdjust);
        flagToSet(false);
        playerStateValue(false);
    }

    private System.Collections.IEnumerator AimJumpSuspend(bool ctxVal)
    {
        // Checks every frame until the jump's busy flag clears; if aim was released in the
        // meantime, nothing is applied.
        yield return new WaitUntil(() => !jumpInUse);
        if (!aimButtonHeld) yield break;

        playerState.isAiming.Value = ctxVal;
        anim.SetBool(IsAiming, ctxVal);
    }

    /// <summary>
    /// While the interaction runs, only Look and Pause stay enabled; afterwards the whole Gameplay
    /// map is enabled again.
    /// </summary>
    private System.Collections.IEnumerator InteractRoutine(int hash, float duration, float durationAdjust, System.Action<bool> playerStateValue)
    {
        interactInUse = true;
        playerStateValue(true);
        inputActions.Gameplay.Disable();
        inputActions.Gameplay.Look.Enable();
        inputActions.Gameplay.Pause.Enable();
        anim.SetTrigger(hash);
        yield return new WaitForSeconds(duration + durationAdjust);
        interactInUse = false;
        playerStateValue(false);
        inputActions.Gameplay.Enable();
    }

    /// <summary>
    /// Multiplies both speeds by the factor, e.g. 0.5 halves them, then after duration seconds
    /// restores the values captured at the start.
    /// </summary>
    private System.Collections.IEnumerator SlowDownOnHit(float penaltyPercentage, float duration)
    {
        float initialWalkSpeed = walkSpeed;
        float initialSprintSpeed = sprintSpeed;
        walkSpeed *= penaltyPercentage;
        sprintSpeed *= penaltyPercentage;
        yield return new WaitForSeconds(duration);
        walkSpeed = initialWalkSpeed;
        sprintSpeed = initialSprintSpeed;
    }

    /// <summary>
    /// Waits until canDrawBow is true and then another 0.5 s, and stops if aim was released by
    /// then. Otherwise it draws, waits for the attack release, shoots and keeps canUseAttack false
    /// for the cooldown, with attackInUse blocking new draws the whole time.
    /// </summary>
    private System.Collections.IEnumerator DrawWithDelay()
    {
        attackInUse = true;
        yield return new WaitUntil(() => canDrawBow);
        yield return new WaitForSeconds(0.5f);
        if (!aimButtonHeld)
        {
            attackInUse = false;
            yield break;
        }
        DrawBowString();
        yield return new WaitUntil(() => attackCanceled);
        ShootArrow();
        canUseAttack = false;
        yield return new WaitForSeconds(canFireAgainWaitTime);
        canUseAttack = true;
        attackInUse = false;
    }

    /// <summary>
    /// Same sequence as DrawWithDelay without the waits before the draw.
    /// </summary>
    private System.Collections.IEnumerator DrawNormal()
    {
        attackInUse = true;
        if (!aimButtonHeld)
        {
            attackInUse = false;
            yield break;
        }
        DrawBowString();
        yield return new WaitUntil(() => attackCanceled);
        ShootArrow();
        canUseAttack = false;
        yield return new WaitForSeconds(canFireAgainWaitTime);
        canUseAttack = true;
        attackInUse = false;
    }
    #endregion

    #region Public Functions
    /// <summary>
    /// Disables all gameplay input and sets IsDead so the Animator stays in the dead state; a false
    /// argument is ignored.
    /// </summary>
    public void PlayDieAnimation(bool val)
    {
        if (!val) return;
        inputActions.Gameplay.Disable();
        anim.SetTrigger(TriggerDie);
        anim.SetBool(IsDead, true);
    }

    public void PlayDieByAnimalAnimation(bool val)
    {
        if (!val) return;
        inputActions.Gameplay.Disable();
        anim.SetTrigger(TriggerDieByAnimal);
    }

    public void PlayOnHitAnimation(bool val)
    {
        // Further hits are ignored until the hit clip's length has passed.
        if (!val || hitAnimationLock) return;
        anim.SetTrigger(TriggerOnHit);
        StartCoroutine(HitAnimationLock(onHitAnim.length));
    }

    private System.Collections.IEnumerator HitAnimationLock(float duration)
    {
        hitAnimationLock = true;
        yield return new WaitForSeconds(duration);
        hitAnimationLock = false;
    }

    /// <summary>
    /// true disables gameplay input and false enables it again.
    /// </summary>
    public void HandleGameplayInput(bool val)
    {
        if (val)
        {
            inputActions.Gameplay.Disable();
            return;
        }
        inputActions.Gameplay.Enable();
    }

    public void DisableInputOnPickUp(bool val)
    {
        if (!val) return;
        // The pick-up busy window ends 0.8 s before the clip does.
        StartCoroutine(
            InteractRoutine(TriggerPickUp, pickUpAnim.length, -0.8f, result => { playerState.isPickingItemUp.Value = result; }));
    }

    public void DisableInputOnInteract(bool val)
    {
        if (!val) return;
        StartCoroutine(
            InteractRoutine(TriggerInteract, interactAnim.length, 0f, result => { playerState.isInteracting.Value = result; }));
    }

    public void PlayerBodyRotation(bool val)
    {
        // On false, sets the body to its current yaw only, dropping any pitch or roll.
        if (val) return;
        playerRotationHelper.y = playerBody.rotation.eulerAngles.y;
        playerBody.MoveRotation(Quaternion.Euler(playerRotationHelper));
    }

    public void HandleGameplayInputArmWeapon(bool val)
    {
        // While true, only ArmWeapon stays enabled.
        if (val)
        {
            inputActions.Gameplay.Disable();
            inputActions.Gameplay.ArmWeapon.Enable();
            return;
        }
        inputActions.Gameplay.Enable();
    }

    public void SetDialogAnimState(bool val)
    {
        anim.SetBool(IsInDialog,val);
    }
    #endregion
}
