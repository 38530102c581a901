/*
 * Exercises four utility types through xUnit facts: ancestor listing in a graph, a counted or
 * unique lock set, a weighted progress tracker that publishes on a Zenject signal bus, and
 * sorting-layer changes on sprite renderers under a transform. The facts that use Unity objects or
 * the bus first construct a GameRun with boot false. Each fact builds its own objects, so no state
 * is shared between them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void GraphListsAQuestsAncestorsFromTheRoot()
        {
            var graph = new Graph<string>(8);
            graph.Add("root", "a");
            graph.Add("a", "b");
            graph.Add("root", "c");
            graph.Add("b", "d");
            graph.Add("c", "d");
            // "d" is reachable through both b and c, yet four ancestors are expected (root, a, b,
            // c), with root first, a before b, and d itself left out.
            var ancestors = graph.ListToRoot("d");
            Assert.Equal(4, ancestors.Count);
            Assert.Equal("root", ancestors[0]);
            Assert.True(ancestors.IndexOf("a") < ancestors.IndexOf("b"));
            Assert.DoesNotContain("d", ancestors);
            // The root has no ancestors, so its list is expected to be empty.
            Assert.Empty(graph.ListToRoot("root"));
        }

        [Fact]
        public void KeyCounterHoldsNamedLocksUntilEachIsReleased()
        {
            var counting = new KeyCounter();
            counting.AddLock("tutorial");
            counting.AddLock("tutorial");
            counting.RemoveLock("tutorial");
            // Without the flag each AddLock counts, so two adds need two removes before IsOpen
            // turns true.
            Assert.False(counting.IsOpen());
            counting.RemoveLock("tutorial");
            Assert.True(counting.IsOpen());

            var unique = new KeyCounter(true);
            unique.AddLock("popup");
            unique.AddLock("popup");
            unique.RemoveLock("popup");
            // With true passed, the repeated "popup" add is expected not to count, so one remove
            // opens it.
            Assert.True(unique.IsOpen());
        }

        [Fact]
        public void ProgressTrackerWeighsItsPartsAndSubTrackersAndFiresOnTheBus()
        {
            new GameRun(boot: false);
            var container = new DiContainer();
            SignalBusInstaller.Install(container);
            // The tracker type itself is the signal, so subscribers receive the tracker instance.
            container.DeclareSignal<ProgressTracker>();
            var bus = container.Resolve<SignalBus>();
            var fired = new List<ProgressTracker>();
            bus.Subscribe<ProgressTracker>(t => fired.Add(t));

            var sub = new ProgressTracker("assets");
            sub.AddProgress("bundle", 1f);
            var tracker = new ProgressTracker("loading");
            tracker.AddProgress("data", 1f);
            tracker.AddProgress(sub, 2f);
            tracker.AddProgress(() => 1f, 1f);
            tracker.BroadcastToSignalBus(bus);

            // Weights total 4 (data 1, sub 2, callback 1). Only the callback reports 1, giving 1/4
            // = 0.25.
            Assert.Equal(0.25f, tracker.GetProgress(), 3);
            sub.UpdateProgress("bundle", 0.5f);
            tracker.UpdateProgress("data", 1f);
            // Data now gives 1×1, the sub gives 0.5×2 = 1 and the callback gives 1, so 3/4 = 0.75.
            Assert.Equal(0.75f, tracker.GetProgress(), 3);
            // Exactly one signal, carrying the outer tracker, is expected across both updates.
            Assert.Equal(new[] { tracker }, fired);
            // A tracker with no parts is expected to report 0.
            Assert.Equal(0f, new ProgressTracker("empty").GetProgress());
        }

        [Fact]
        public void SortingLayerUtilsChangesAndRestoresTheChildrensLayers()
        {
            new GameRun(boot: false);
            var root = new GameObject("root");
            var child = new GameObject("child").AddComponent<SpriteRenderer>();
            child.transform.SetParent(root.transform);
            child.sortingLayerName = "Map";
            var hidden = new GameObject("hidden").AddComponent<SpriteRenderer>();
            hidden.transform.SetParent(root.transform);
            hidden.gameObject.SetActive(false);

            // The inactive renderer is expected to keep Default, and the returned record lets
            // ApplyPreviousLayers restore Map.
            var previous = SortingLayerUtils.ChangeAllLayerNames(root.transform, "UI");
            Assert.Equal("UI", child.sortingLayerName);
            Assert.Equal("Default", hidden.sortingLayerName);
            SortingLayerUtils.ApplyPreviousLayers(previous);
            Assert.Equal("Map", child.sortingLayerName);

            // Unlike the layer change, the order increase is expected to reach the inactive
            // renderer too, moving both orders from 0 to 5.
            SortingLayerUtils.IncreaseAllSortingOrders(root.transform, 5);
            Assert.Equal(5, child.sortingOrder);
            Assert.Equal(5, hidden.sortingOrder);
        }
    }
}
