using TMPro;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Level name label of the match-3 HUD.
    /// </summary>
    public class LevelNameView : MonoBehaviour
    {
        public TextMeshProUGUI text;

        public void Set(string levelName)
        {
            text.text = levelName;
        }
    }
}
