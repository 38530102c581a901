using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Hammer button of the match-3 HUD: a tap selects or drops its hammer and tells a running
    /// tutorial about the selection.
    /// </summary>
    public class Match3BoosterItem : MonoBehaviour
    {
        public BoosterType boosterType;

        public void OnButtonClick()
        {
            if (!Match3TutorialManager.Instance.IsBoosterSelectionAllowed())
            {
                return;
            }

            if (boosterType == BoosterType.Hammer && !BoosterManager.Instance.IsRainbowHammerSelected())
            {
                BoosterManager.Instance.SetHammerSelection(!BoosterManager.Instance.IsHammerSelected());
                Match3TutorialManager.Instance.SendHammerSelectionAction();
            }
            else if (boosterType == BoosterType.RainbowHammer && !BoosterManager.Instance.IsHammerSelected())
            {
                BoosterManager.Instance.SetRainbowHammerSelection(!BoosterManager.Instance.IsRainbowHammerSelected());
                Match3TutorialManager.Instance.SendRainbowHammerSelectionAction();
            }
        }
    }
}
