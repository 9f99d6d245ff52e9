/*
 * Locks the mouse cursor when the component starts.
 */
using UnityEngine;

public class HideMouseCursor : MonoBehaviour
{
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }
}
