/*
 * Reuses one goal item per goal, making items from the prefab only when the list grows and hiding
 * unused ones, then writes each goal's remaining amount into the text at the same index.
 * UpdateView can be called again after every progress change. SetCoinItemView shows whatever
 * extraCoinAmount holds, so that field must be set first.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Goal panel of the match-3 HUD: each goal's icon and the amount still needed, and after a
    /// win the coin counter with the extra coins earned from leftover moves.
    /// </summary>
    public class TargetsView : MonoBehaviour
    {
        public List<TextMeshProUGUI> targetTexts = new List<TextMeshProUGUI>();
        public GameObject coinItem;
        public TextMeshProUGUI coinText;
        public int extraCoinAmount;
        public TargetItemViewUI targetItemPrefab;

        private readonly List<TargetItemViewUI> targetItems = new List<TargetItemViewUI>();

        public void UpdateView(List<TargetModel> targets)
        {
            // Runs to the larger count, so items left from a longer earlier list get hidden: 3
            // items and 2 goals deactivates item 2.
            for (int i = 0; i < targets.Count || i < targetItems.Count; i++)
            {
                if (i == targetItems.Count)
                {
                    targetItems.Add(Instantiate(targetItemPrefab, transform));
                }
                targetItems[i].gameObject.SetActive(i < targets.Count);
                if (i < targets.Count)
                {
                    targetItems[i].SetDropType(targets[i]);
                }
            }

            // Goals past the end of targetTexts get no text.
            for (int i = 0; i < targetTexts.Count; i++)
            {
                targetTexts[i].gameObject.SetActive(i < targets.Count);
                if (i < targets.Count)
                {
                    // Clamped at zero, so goal 10 with current 12 shows 0.
                    targetTexts[i].text = Mathf.Max(targets[i].goal - targets[i].current, 0).ToString();
                }
            }
        }

        public void SetCoinItemView()
        {
            coinItem.SetActive(true);
            coinText.text = extraCoinAmount.ToString();
        }
    }
}
