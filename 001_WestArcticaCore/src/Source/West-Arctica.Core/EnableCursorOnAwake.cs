/*
 * Frees and shows the mouse cursor when this component's object awakes.
 */
using UnityEngine;

public class EnableCursorOnAwake : MonoBehaviour
{
    void Awake()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
}
