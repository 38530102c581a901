/*
 * Editor panel that refreshes the game's data collections as JSON files under
 * persistentDataPath/collections. PrepareAssets empties that folder and writes every asset of the
 * "collections" bundle as JSON. UpdateAssets requests each AssetTypes entry from the content
 * service and overwrites the matching lowercase file. Two counters track requests so the slider
 * shows progress, and the update button stays disabled until every request has answered. Start
 * disables both the toggle and the button; this class never re-enables the toggle.
 */
using System.Collections.Generic;
using System.IO;
using Calnero.AssetBundles.ConditionalLoader;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using Debug = UnityEngine.Debug;

namespace CutseneEditor
{
    public class CSEUpdatePanelAssets : MonoBehaviour
    {
        [Inject]
        private AssetBundleManager _assetBundleManager;

        [SerializeField]
        protected Toggle DynamicLoadToggle;

        [SerializeField]
        protected Button UpdateAssetsButton;

        [SerializeField]
        protected Slider UpdatingSlider;

        /// <summary>
        /// Requests issued and requests answered (success or error) in the current UpdateAssets
        /// run.
        /// </summary>
        private int _totalRequest;
        private int _completedRequest;

        private readonly BaseContentHelper ContentHelper = new BaseContentHelper();

        /// <summary>
        /// Only the keys are read here, as both request path and file name. A "-" becomes "/" in
        /// the path, so "Translation-en" is requested as /data/Translation/en and saved as
        /// translation-en.json. The table has 21 entries.
        /// </summary>
        private static readonly Dictionary<string, System.Type> AssetTypes = new Dictionary<string, System.Type>()
        {
            { "Dialogues", typeof(DialogCollection) },
            { "Items", typeof(ItemDataCollection) },
            { "Areas", typeof(AreaDataCollection) },
            { "Episodes", typeof(EpisodeDataCollection) },
            { "Foods", typeof(FoodInfoCollection) },
            { "Characters", typeof(CharacterInfoCollection) },
            { "Skins", typeof(SkinSetCollection) },
            { "SkinGroups", typeof(SkinGroupCollection) },
            { "Settings", typeof(GameConfigurationCollection) },
            { "StoryTasks", typeof(StoryTaskCollection) },
            { "StoryQuests", typeof(StoryQuestCollection) },
            { "CustomerGroups", typeof(CustomerGroupCollection) },
            { "Cutscenes", typeof(CutsceneDataCollection) },
            { "Idles", typeof(IdleCollection) },
            { "SpeechBubbles", typeof(SpeechBalloonCollection) },
            { "Newspapers", typeof(NewspaperCollection) },
            { "RewardPacks", typeof(RewardPackCollection) },
            { "TaskTypes", typeof(com.calnero.core.objective.TaskTypeCollection) },
            { "Quests", typeof(com.calnero.quests.QuestCollection) },
            { "QuestTypes", typeof(com.calnero.core.objective.ObjectiveTypeCollection) },
            { "Translation-en", typeof(com.calnero.localization.Translation) }
        };

        private void Start()
        {
            // By default dynamic load set on false, user can't set it until update his assets.
            DynamicLoadToggle.isOn = false;
            DynamicLoadToggle.interactable = false;
            UpdateAssetsButton.interactable = false;
        }

        private void PrepareAssets()
        {
            var collectionDirectory = Application.persistentDataPath + "/collections/";

            if (Directory.Exists(collectionDirectory))
            {
                // Deleting the old .json files first stops assets removed from the bundle from
                // leaving stale files behind.
                Directory.GetFiles(collectionDirectory, "*.json").ForEach(File.Delete);
            }

            Directory.CreateDirectory(collectionDirectory);

            _assetBundleManager.GetAssetBundle("collections", bundle =>
            {
                foreach (var asset in bundle.GetAllAssetNames())
                {
                    var collection = bundle.LoadAsset(asset);
                    var collectionJson = JsonUtility.ToJson(collection);
                    // The asset's file name without its extension names the output, e.g.
                    // "a/b/cutscenes.asset" becomes cutscenes.json.
                    var jsonPath = collectionDirectory + Path.GetFileNameWithoutExtension(asset) + ".json";
                    File.WriteAllText(jsonPath, collectionJson);
                }
            });
        }

        private void UpdateAssets()
        {
            var collectionDirectory = Application.persistentDataPath + "/collections/";
            // Both counters reset per run so the progress ratio starts at zero.
            _totalRequest = 0;
            _completedRequest = 0;
            foreach (var collection in AssetTypes)
            {
                _totalRequest++;
                var name = collection.Key.Replace("-", "/");
                // The pair is copied into a local so each callback writes its own entry's file.
                var type = collection;
                ContentHelper.GetRaw("/data/" + name, data =>
                {
                    // Success and error both count as answered, so progress still reaches 1 when
                    // some requests fail.
                    _completedRequest++;
                    var jsonPath = collectionDirectory + type.Key.ToLowerInvariant() + ".json";
                    File.WriteAllText(jsonPath, data);
                    Debug.Log($"Asset updated -> {type.Key}");
                    UpdateSliderProgress();
                }, e =>
                {
                    _completedRequest++;
                    Debug.Log($"Error at file -> {type.Key}");
                    // A failure turns the fill red; nothing in this class changes the colour back.
                    UpdatingSlider.fillRect.GetComponent<Image>().color = Color.red;
                    UpdateSliderProgress();
                });
            }
        }

        private void UpdateSliderProgress()
        {
            // For example, 7 of 21 answered gives 0.33. When the two counts are equal, the slider
            // hides and the button becomes clickable again.
            UpdatingSlider.value = (float)_completedRequest / _totalRequest;
            bool isUpdating = _totalRequest != _completedRequest;
            UpdatingSlider.gameObject.SetActive(isUpdating);
            UpdateAssetsButton.interactable = !isUpdating;
        }
    }
}
