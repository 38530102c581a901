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
                var holder = new GameObject(cheatName);
                holder.transform.SetParent(transform, false);
                try
                {
                    var cheat = (BaseCheat)_container.InstantiateComponent(Type.GetType(cheatName), holder, null);
                    cheat.Prepare();
                    foreach (var argument in CheatArgumentHelper.GetArguments(cheat).Keys.ToList())
                        Part<CheatArgumentView>(holder, argument).Show(cheat);
                    Part<Button>(holder, "Apply").onClick.AddListener(() => _cheatManager.Apply(cheat));
                }
                catch (Exception e)
                {
                    Debug.LogWarning(cheatName + " is left out: " + e.Message);
                    DestroyImmediate(holder);
                }
            }
        }

        private static T Part<T>(GameObject holder, string partName) where T : Component
        {
            var part = new GameObject(partName).AddComponent<T>();
            part.transform.SetParent(holder.transform, false);
            return part;
        }
    }
}
