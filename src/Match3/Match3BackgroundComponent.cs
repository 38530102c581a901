/*
 * A click on the board background cancels a selected hammer or rainbow hammer booster, clearing
 * the selection and resetting its UI item, except while a tutorial runs.
 */
namespace Match3
{
    public class Match3BackgroundComponent : UnityEngine.MonoBehaviour
    {
        private void OnMouseDown()
        {
            // The two checks are independent, so if both boosters are selected, both are cleared.
            if (BoosterManager.Instance.IsHammerSelected() && !Match3TutorialManager.Instance.HasTutorial())
            {
                BoosterManager.Instance.SetHammerSelection(false);
                BoosterManager.Instance.hammerUIitem.ResetView();
            }

            if (BoosterManager.Instance.IsRainbowHammerSelected() && !Match3TutorialManager.Instance.HasTutorial())
            {
                BoosterManager.Instance.SetRainbowHammerSelection(false);
                BoosterManager.Instance.rainbowHammerUIitem.ResetView();
            }
        }
    }
}
