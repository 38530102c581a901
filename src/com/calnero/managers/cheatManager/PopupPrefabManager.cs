using UnityEngine;

namespace com.calnero.managers.cheatManager
{
    /// <summary>
    /// Loads popup prefabs from Resources/Popups, by name or by the popup's type name.
    /// </summary>
    public class PopupPrefabManager : MonoBehaviour
    {
        private const string PopupPath = "Popups/";

        public GameObject GetPrefab(string popupName)
        {
            return Resources.Load<GameObject>(PopupPath + popupName);
        }

        public T GetPrefab<T>() where T : BasePopup
        {
            return Resources.Load<T>(PopupPath + typeof(T).Name);
        }
    }
}
