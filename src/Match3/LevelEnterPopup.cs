/*
 * Fills the pre-level popup from LevelManager: the level number, one line per goal, and three
 * booster slots keyed by their booster type. Init must run before Play, because Play walks the
 * slot table that Init builds. Play gathers the ticked slots into a new BoosterSelections, stores
 * it on LevelManager, hides the popup and loads the match-3 scene.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using Zenject;

namespace Match3
{
    /// <summary>
    /// Shown before a level: its number and goals, and the slots of the boosters that can be
    /// taken into it. Play starts the level with the selected boosters.
    /// </summary>
    public class LevelEnterPopup : BasePopup
    {
        [Inject] private LevelManager _levelManager;
        [Inject] private LoadingManager _loadingManager;

        public TextMeshProUGUI levelText;
        public TextMeshProUGUI goalsText;
        public BoosterItem rainbowItem;
        public BoosterItem bombAndFireworkItem;
        public BoosterItem doublePlanesItem;
        public Button playButton;
        public Button closeButton;

        private Dictionary<BoosterType, BoosterItem> _items;

        /// <summary>
        /// With isRetry the boosters taken into the last try are selected again.
        /// </summary>
        public void Init(bool isRetry)
        {
            int levelNo = _levelManager.GetLevelToLoad();
            levelText.text = levelNo.ToString();
            List<string> goals = new List<string>();
            foreach (TargetData target in _levelManager.GetTargetsFor(levelNo))
            {
                // Each goal line is the target type, a space, then the goal value; lines are
                // joined by newlines in the order LevelManager returns the targets.
                goals.Add(target.type + " " + target.goal);
            }
            goalsText.text = string.Join("\n", goals);

            // Rebuilt on every Init, so each call maps the three slots afresh.
            _items = new Dictionary<BoosterType, BoosterItem>
            {
                {BoosterType.Rainbow, rainbowItem}, {BoosterType.BombAndFirework, bombAndFireworkItem}, {BoosterType.DoublePlanes, doublePlanesItem}
            };
            foreach (KeyValuePair<BoosterType, BoosterItem> item in _items)
            {
                // Without isRetry no slot is preselected here, whatever was chosen on an earlier
                // visit; with it, only the boosters in the stored selection are.
                if (isRetry && _levelManager.selectedBoostersToLoad.selections.Contains(item.Key))
                {
                    item.Value.PreSelect();
                }
                item.Value.SetType(item.Key);
            }

            // Listeners are removed first so that repeated Init calls on the same popup do not
            // stack handlers and start Play more than once.
            playButton.onClick.RemoveAllListeners();
            playButton.onClick.AddListener(Play);
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(() => PopupManager.Hide(this));
        }

        private void Play()
        {
            // A fresh selection replaces the stored one, so a booster chosen last time but now
            // unticked is dropped.
            BoosterSelections selections = new BoosterSelections();
            foreach (KeyValuePair<BoosterType, BoosterItem> item in _items)
            {
                if (item.Value.IsSelected())
                {
                    selections.selections.Add(item.Key);
                }
            }
            _levelManager.selectedBoostersToLoad = selections;
            PopupManager.Hide(this);
            _loadingManager.LoadMatch3Scene();
        }
    }
}
