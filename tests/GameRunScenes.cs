using System.Linq;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using FluxCore;
using UnityEngine;
using Zenject;

namespace Game.Tests
{
    /// <summary>Ways into the running game that several tests share.</summary>
    public static class GameRunScenes
    {
        public static T Project<T>() { return ProjectContext.Instance.Container.Resolve<T>(); }

        public static T Scene<T>() { return Object.FindObjectOfType<SceneContext>().Container.Resolve<T>(); }

        /// <summary>The child of a view that the code finds by name.</summary>
        public static GameObject Part(Component view, string name) { return view.transform.Find(name).gameObject; }

        /// <summary>Taps the button that a view holds under the name.</summary>
        public static void Click(Component view, string name) { Part(view, name).GetComponent<UnityEngine.UI.Button>().onClick.Invoke(); }

        /// <summary>A view that a window holds, made as its prefab would be.</summary>
        public static T Open<T>() where T : Component { return Project<DiContainer>().InstantiatePrefabForComponent<T>(new GameObject(typeof(T).Name)); }

        /// <summary>The level the HUD shows.</summary>
        public static string HudLevel() { return Object.FindObjectOfType<Hud>().transform.Find("LevelText").GetComponent<TMPro.TextMeshProUGUI>().text; }

        /// <summary>The player's coins in the inventory.</summary>
        public static int Coins() { return Project<InventoryManager>().GetValue(ExchangeType.Score, (int)ScoreType.Coin); }

        /// <summary>How far the level's goal of the kind has come.</summary>
        public static int Goal(Match3.TargetType type) { return Match3.TargetManager.Instance.GetTargetModel(type).current; }

        /// <summary>Taps the board's square on the screen, as a player does, and runs the frame that takes the tap.</summary>
        public static void Tap(this GameRun run, int x, int y)
        {
            Engine.Tap(Camera.main.WorldToScreenPoint(Match3.BoardManager.Instance.SquarePositionToRealGlobalPosition(Match3.SquarePosition.New(x, y))));
            run.Frames(1);
        }

        /// <summary>Boots (or goes on) until MainScene is loaded and every manager is ready.</summary>
        public static GameRun ToMainScene(this GameRun run)
        {
            run.Until(() => run.ActiveScene == "MainScene" && Object.FindObjectsOfType<MonoBehaviour>().OfType<IManager>().All(m => m.IsReady()));
            return run;
        }

        /// <summary>Plays the running cutscene to its end, tapping through its dialogs, so the scene is at rest.</summary>
        public static GameRun FinishCutscene(this GameRun run)
        {
            var cutscenes = Scene<CutsceneManager>();
            run.Until(() =>
            {
                Object.FindObjectOfType<DialogWindow>()?.NextButton.onClick.Invoke();
                return !cutscenes.IsAnyCutsceneRunning();
            });
            return run;
        }
    }
}
