using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Panel listing the level's goals, shown for a moment when a level starts.
    /// </summary>
    public class LevelGoalsStartPanel : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
        public List<TextMeshProUGUI> goalTexts = new List<TextMeshProUGUI>();

        /// <summary>
        /// Fills one label per goal with its amount and hides the unused labels.
        /// </summary>
        public void Init()
        {
            List<TargetModel> targets = TargetManager.Instance.currentTargets;
            for (int i = 0; i < goalTexts.Count; i++)
            {
                goalTexts[i].gameObject.SetActive(i < targets.Count);
                if (i < targets.Count)
                {
                    goalTexts[i].text = targets[i].goal.ToString();
                }
            }
            canvasGroup.alpha = 0f;
        }

        public void Show()
        {
            canvasGroup.DOKill();
            canvasGroup.DOFade(1f, 0.5f);
        }

        public void Hide()
        {
            canvasGroup.DOKill();
            canvasGroup.DOFade(0f, 0.5f);
        }
    }
}
