using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace com.calnero.managers.cheatManager
{
    /// <summary>
    /// The developer cheat panel: each cheat it lists sits on its own object with a view per
    /// argument and an apply button, and fills its arguments from the live state as the panel
    /// opens. A cheat whose parts the scene lacks is left out.
    /// </summary>
    public class CheatPopup : BasePopup
    {
        [SerializeField] private string[] Cheats;

        [Inject] private DiContainer _container;
        [Inject] private CheatManager _cheatManager;

        private void Awake()
        {
            foreach (var cheatName in Cheats)
            {
                var holder = Part<RectTransform>(transform, cheatName);
                try
                {
                    var cheat = (BaseCheat)_container.InstantiateComponent(Type.GetType(cheatName), holder.gameObject, null);
                    cheat.Prepare();
                    foreach (var argument in CheatArgumentHelper.GetArguments(cheat).Keys.ToList())
                        Part<CheatArgumentView>(holder, argument).Show(cheat);
                    Part<Button>(holder, "Apply").onClick.AddListener(() => _cheatManager.Apply(cheat));
                }
                catch (Exception e)
                {
                    Debug.LogWarning(cheatName + " is left out: " + e.Message);
                    DestroyImmediate(holder.gameObject);
                }
            }
        }

        private static T Part<T>(Transform parent, string partName) where T : Component
        {
            var part = new GameObject(partName, typeof(T)).GetComponent<T>();
            part.transform.SetParent(parent, false);
            return part;
        }
    }
}
