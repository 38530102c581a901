using UnityEngine;
using System.Collections;

/// <summary>
/// When triggered, hides all canvases behind a black camera and quits the game.
/// </summary>
/// <remarks>
/// Attach a GameObject containing this script in any scene.
/// </remarks>
public class QuitHelper : MonoBehaviour
{
    /// <summary>
    /// Runs on the object that QuitGame creates. Canvases are turned off first, and quitting waits
    /// one frame so that a frame can be drawn without them.
    /// </summary>
    private IEnumerator Start()
    {
        Canvas[] canvases = FindObjectsOfType<Canvas>();
        // Iterate through all found scene objects and deactivate their game objects
        foreach (var canvas in canvases) canvas.gameObject.SetActive(false);

        yield return null; // wait a frame

        Debug.Log("Triggering Application.Quit()");
        Application.Quit();
    }

    public static void QuitGame()
    {
        var quit = new GameObject("GameQuit");
        quit.AddComponent<QuitHelper>();
        Camera cam = quit.AddComponent<Camera>();
        // A culling mask of zero renders nothing, so this camera only clears the screen to black.
        // Depth 100 makes it draw after cameras with a lower depth.
        cam.cullingMask = 0;
        cam.clearFlags = CameraClearFlags.SolidColor;
        cam.backgroundColor = Color.black;
        cam.depth = 100;
    }
}
