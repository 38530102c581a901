/*
 * Every frame, this turns off isometric camera control while the pointer is over a UI element and
 * turns it back on otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CutsceneEditorRaycastBlocker : MonoBehaviour {

    [SerializeField]
    com.calnero.puzzlecafe.IsometricCamera IsometricCamera;

    private void Update()
    {
        IsometricCamera.enabled = !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
    }
}
