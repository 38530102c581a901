/*
 * Forwards a cutscene request and closes at once: Start reads the cutscene name from the first
 * popup parameter, then plays that cutscene now, or queues it after the running cutscene's
 * OnComplete if another is running, and hides the popup in both cases.
 */
using Zenject;

public class CutsceneQueuePopup : BasePopup
{
    [Inject]
    private CutsceneManager _cutsceneManager;

    void Start()
    {
        var cutsceneName = Data.Parameters[0].ToString();

        if (_cutsceneManager.IsAnyCutsceneRunning())
        {
            UnityEngine.Debug.LogWarning($"Popup başka bir cutscene'in başlaması ile kapandığı için {cutsceneName} şimdiki cutscene bitince oynatılacak.");
            _cutsceneManager.currentCutscene.OnComplete.Then(() =>
            {
                return _cutsceneManager.PlayCutsceneByName(cutsceneName);
            });
        }
        else
        {
            _cutsceneManager.PlayCutsceneByName(cutsceneName);
        }
        PopupManager.Hide<CutsceneQueuePopup>();
    }
}
