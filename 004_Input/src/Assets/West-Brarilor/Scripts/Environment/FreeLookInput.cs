/*
 * Drives a Cinemachine free-look camera from look input and plays a death camera effect. OnEnable
 * hooks Look handlers for each device connected at that moment; the handlers write camDirection,
 * and LateUpdate copies it into the live free-look child's axis inputs. CameraActionWhenDead(true)
 * unhooks input and sets playerIsDead, so LateUpdate instead drifts the axes and widens the top
 * orbit, then onDeath fires ten seconds later. LateUpdate relies on cam being assigned in Start.
 */
using Cinemachine;
using System.Collections;
using UnityAtoms.Extensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

public class FreeLookInput : MonoBehaviour
{
  [SerializeField] private float mouseSpeed;
  [SerializeField] private float gamepadStickSpeed;
  [SerializeField] private UnityEvent onDeath;

  private InputActionsAsset inputActions;
  private CinemachineStateDrivenCamera cam;
  private Vector2 camDirection;
  private bool playerIsDead;

  private void OnEnable()
  {
    // Set input actions.
    inputActions ??= new InputActionsAsset();

    // Add events for active input devices.
    if (InputSystem.GetDevice<Gamepad>() != null)
    {
      // Devices are checked only here, so one connected after enabling gets no handler until the
      // next OnEnable.
      inputActions.Gameplay.Look.performed += SetCamDirectionWithGamepad;
    }

    if (InputSystem.GetDevice<Mouse>() != null)
    {
      inputActions.Gameplay.Look.performed += SetCamDirectionWithMouse;
    }

    // Add easier events.
    inputActions.Gameplay.Look.canceled += SetCamDirectionZero;

    // Enable input actions.
    inputActions.Gameplay.Look.Enable();
  }

  private void Start()
  {
    // Set cam.
    cam = GetComponent<CinemachineStateDrivenCamera>();

    // Hide and lock cursor on start.
    Cursor.lockState = CursorLockMode.Locked;
    Cursor.visible = false;
  }

  private void LateUpdate()
  {
    // Check for virtual camera.
    if (cam.LiveChild == null || !cam.LiveChild.VirtualCameraGameObject.HasComponent<CinemachineFreeLook>())
    {
      return;
    }

    // Apply camera direction while alive.
    if (playerIsDead == false)
    {
      cam.LiveChild.VirtualCameraGameObject.GetComponent<CinemachineFreeLook>().m_XAxis.m_InputAxisValue = camDirection.x;
      cam.LiveChild.VirtualCameraGameObject.GetComponent<CinemachineFreeLook>().m_YAxis.m_InputAxisValue = camDirection.y;
    }

    // Check for dead state.
    if (playerIsDead == false)
    {
      return;
    }

    // Apply dead camera effect.
    var freeLookCam = cam.LiveChild.VirtualCameraGameObject.GetComponent<CinemachineFreeLook>();

    // These values accumulate, so the drift speeds up: at 60 fps the X input rises by about 0.05
    // per frame.
    freeLookCam.m_XAxis.m_InputAxisValue += 3.0f * Time.deltaTime;
    freeLookCam.m_YAxis.m_InputAxisValue -= 7.0f * Time.deltaTime;

    // Orbit 0 keeps climbing and widening for as long as the player is dead.
    freeLookCam.m_Orbits[0].m_Height += 1.0f * Time.deltaTime;
    freeLookCam.m_Orbits[0].m_Radius += 3.0f * Time.deltaTime;

    cam.LiveChild.VirtualCameraGameObject.GetComponent<CinemachineCollider>().enabled = false;
  }

  private void OnDisable()
  {
    // Remove events for active input devices.
    if (InputSystem.GetDevice<Gamepad>() != null)
    {
      inputActions.Gameplay.Look.performed -= SetCamDirectionWithGamepad;
    }

    if (InputSystem.GetDevice<Mouse>() != null)
    {
      inputActions.Gameplay.Look.performed -= SetCamDirectionWithMouse;
    }

    // Remove easier events.
    inputActions.Gameplay.Look.canceled -= SetCamDirectionZero;

    // Disable input actions.
    inputActions.Gameplay.Look.Disable();
  }

  private void SetCamDirectionWithGamepad(InputAction.CallbackContext context)
  {
    if (context.control.Equals(Gamepad.current.rightStick))
    {
      // Stick values lie between -1 and 1, so this is the top turn rate, held until canceled.
      camDirection = gamepadStickSpeed * context.ReadValue<Vector2>();
    }
  }

  private void SetCamDirectionWithMouse(InputAction.CallbackContext context)
  {
    if (context.control.Equals(Mouse.current.delta))
    {
      // For example, delta (10, 0) with mouseSpeed 30 and deltaTime 0.016 gives an X input of 4.8.
      camDirection = Time.deltaTime * mouseSpeed * context.ReadValue<Vector2>();
    }
  }

  private void SetCamDirectionZero(InputAction.CallbackContext context)
  {
    camDirection = Vector2.zero;
  }

  public void CameraActionWhenDead(bool val)
  {
    // Only true starts the death sequence.
    if (!val)
    {
      return;
    }

    StartCoroutine(DeadRoutine());
  }

  private IEnumerator DeadRoutine()
  {
    // Remove events for active input devices.
    if (InputSystem.GetDevice<Gamepad>() != null)
    {
      inputActions.Gameplay.Look.performed -= SetCamDirectionWithGamepad;
    }

    if (InputSystem.GetDevice<Mouse>() != null)
    {
      inputActions.Gameplay.Look.performed -= SetCamDirectionWithMouse;
    }

    // Remove easier events.
    inputActions.Gameplay.Look.canceled -= SetCamDirectionZero;

    // Disable input actions.
    inputActions.Gameplay.Look.Disable();

    playerIsDead = true;

    // The orbit effect keeps animating during this wait before onDeath fires.
    yield return new WaitForSeconds(10.0f);

    onDeath.Invoke();
  }
}
