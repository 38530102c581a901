/*
 * On its first frame, starts loading the PreLoader scene asynchronously, which replaces the
 * current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WelcomeSceneLoader : MonoBehaviour
{
    #region Execution
    private void Start()
    {
        SceneManager.LoadSceneAsync("PreLoader");
    }    
    #endregion
}
