/*
 * Tests small engine-side jobs in isolation. Each test starts a GameRun with boot off, builds only
 * the GameObjects it needs, and steps frames by hand to observe timing. The jobs covered are
 * quitting, animator culling, character state behaviours with their props and sounds, timed loop
 * states, a vertical jump tween and a counting score label. MakeCharacter is the shared rig for
 * the two animator state tests: an Animator with a Character, a CharacterRendererController and
 * three child props.
 */
using System.Collections.Generic;
using System.Linq;
using com.calnero.sounds;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EngineJobTests
    {
        [Fact]
        public void QuitHelperHidesTheCanvasesAndQuitsOnTheNextFrame()
        {
            var run = new GameRun(boot: false);
            var canvas = new GameObject("MainCanvas").AddComponent<Canvas>();
            bool quit = false;
            Application.quitting += () => quit = true;

            QuitHelper.QuitGame();
            // Quitting is spread over two frames. After the first, the canvas is already hidden
            // but Application.quitting has not fired; only after the second does it fire. The test
            // fails if both happen in the same frame.
            run.Frames(1);
            Assert.False(canvas.gameObject.activeSelf);
            Assert.False(quit);
            run.Frames(1);
            Assert.True(quit);
        }

        [Fact]
        public void IdleCullingTurnsTheAnimatorOffOnlyInItsCullingState()
        {
            new GameRun(boot: false);
            var animator = new GameObject("Customer").AddComponent<Animator>();
            // The behaviour disables the animator only in the state named by cullingStateName. Any
            // other state, Idle here, must enable it again.
            animator.GetBehaviour<IdleCullingStateMachineBehaviour>().cullingStateName = "Culled";

            animator.Play("Culled");
            Assert.False(animator.enabled);
            animator.Play("Idle");
            Assert.True(animator.enabled);
        }

        private static (Animator, CharacterRendererController) MakeCharacter()
        {
            var go = new GameObject("Waiter");
            var animator = go.AddComponent<Animator>();
            go.AddComponent<Character>();
            var props = go.AddComponent<CharacterRendererController>();
            // Three props give the indexes 0, 1 and 2, so a state's RequiredItems can pick some of
            // them out while the rest stay hidden.
            for (int i = 0; i < 3; i++)
            {
                var item = new GameObject("Prop" + i);
                item.transform.SetParent(go.transform);
                props.Items.Add(item);
            }
            return (animator, props);
        }

        [Fact]
        public void CharacterStatesShowOnlyTheirPropsAndCallBackOnExit()
        {
            new GameRun(boot: false);
            var sounds = new GameObject("SoundManager").AddComponent<SoundManager>();
            var (animator, props) = MakeCharacter();
            var cheer = animator.GetBehaviour<CheerState>();
            // With RequiredItems set to { 1 }, only the middle prop is shown, as the false, true,
            // false check below expects. FinishCallback must not run on entering Cheer, and must
            // run exactly once on leaving it.
            cheer.RequiredItems = new List<int> { 1 };
            int finished = 0;
            cheer.FinishCallback = () => finished++;

            animator.Play("Cheer");
            Assert.Equal(new[] { false, true, false }, props.Items.Select(i => i.activeSelf));
            Assert.Contains(sounds.GetComponents<AudioSource>(), s => s.isPlaying);
            Assert.Equal(0, finished);
            animator.Play("Idle");
            Assert.Equal(1, finished);
        }

        [Fact]
        public void LoopableStateEndsItsTimedLoopWithTheStopTrigger()
        {
            var run = new GameRun(boot: false);
            var (animator, _) = MakeCharacter();
            var loop = animator.GetBehaviour<LoopableAnimationStateBehaviour>();
            loop.RequiredItems = new List<int>();

            // The 2 second loop must not have set Stop after 15 frames, but must have set it after
            // 21. That brackets the end of the duration between those two frame counts.
            loop.SetDuration(2f);
            animator.Play("Wave");
            run.Frames(15);
            Assert.False(animator.GetBool("Stop"));
            run.Frames(6);
            Assert.True(animator.GetBool("Stop"));

            animator.ResetTrigger("Stop");
            loop.SetDuration(2f);
            animator.Play("Clap");
            // Exit sets Stop at once, without waiting for the duration. After that early exit the
            // timer must not set Stop again, which the next 30 frames check.
            loop.Exit();
            Assert.True(animator.GetBool("Stop"));
            animator.ResetTrigger("Stop");
            run.Frames(30);
            Assert.False(animator.GetBool("Stop"));

            // A further Exit after the timer has been cancelled still sets the trigger.
            loop.Exit();
            Assert.True(animator.GetBool("Stop"));
        }

        [Fact]
        public void DOJumpVerticalMovesItsTargetToTheEndOverTheTween()
        {
            var run = new GameRun(boot: false);
            var target = new GameObject("Coin").transform;
            target.position = new Vector3(2f, 0f, 0f);

            // The jump goes from (2, 0, 0) to (5, 3, 1) with power 1, two jumps and a duration of
            // 1 second. Because the bounce only bends the vertical path, x is checked only within
            // a loose range at the halfway point, and every axis is checked exactly at the end.
            target.DOJumpVertical(new Vector3(5f, 3f, 1f), 1f, 2, 1f);
            run.Frames(5);
            // Half way through, the sequence's OutQuad ease stands at 0.75.
            Assert.Equal(2.25f, target.position.y, 2);
            Assert.InRange(target.position.x, 4.24f, 5.26f);
            run.Frames(6);
            Assert.Equal(5f, target.position.x, 3);
            Assert.Equal(3f, target.position.y, 3);
            Assert.Equal(1f, target.position.z, 3);
        }

        [Fact]
        public void ScoreTextCountsUpToEachAddedValue()
        {
            var run = new GameRun(boot: false);
            var score = (ScoreText)Engine.AddBlank(new GameObject("Score"), typeof(ScoreText));
            var text = score.GetComponentInChildren<TextMeshProUGUI>();

            score.SetValue(100);
            Assert.Equal("100", text.text);
            // SetValue shows its number at once, but AddValue counts up over frames. After 8
            // frames the text must lie strictly between 100 and 150.
            score.AddValue(50);
            run.Frames(8);
            Assert.InRange(int.Parse(text.text), 101, 149);
            // An AddValue made while counting first jumps the label to the pending target of 150.
            // It then counts on to 160 over the next 16 frames.
            score.AddValue(10);
            Assert.Equal("150", text.text);
            run.Frames(16);
            Assert.Equal("160", text.text);
            // With false as the second argument, the 5 is added within one frame, giving 165.
            score.AddValue(5, false);
            run.Frames(1);
            Assert.Equal("165", text.text);
        }
    }
}
