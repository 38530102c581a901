// Stand-in for UnityEngine.Animator: keeps its parameters and the state it was asked to play, and sends
// StateMachineBehaviour enter and exit messages to its behaviours when its state changes. Its controller is
// not written, so, as with a blank prefab, it holds the behaviours the code asks it for (GetBehaviour
// makes one when none is held); they sit on the state machine and so hear every state change. With no
// transitions written, triggers are kept as parameters (GetBool reads them) until ResetTrigger, and a
// state that is played runs on the engine's frames for a fixed length (one second) and then ends.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private static readonly List<Animator> Playing = new List<Animator>();
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private readonly List<StateMachineBehaviour> _behaviours = new List<StateMachineBehaviour>();
        private string _state = "";
        private float _stateTime;

        public float speed { get; set; } = 1f;

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            var old = GetCurrentAnimatorStateInfo(0);
            bool hadState = _state != "", changed = stateName != _state;
            _state = stateName;
            _stateTime = normalizedTime;
            if (!changed) return;
            if (!Playing.Contains(this)) Playing.Add(this);
            if (hadState)
                foreach (var b in _behaviours.ToList()) b.OnStateExit(this, old, 0);
            var now = GetCurrentAnimatorStateInfo(0);
            foreach (var b in _behaviours.ToList()) b.OnStateEnter(this, now, 0);
        }


        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(_state, _stateTime, 1f); }

        public void SetTrigger(string name) { _parameters[name] = true; }
        public void SetTrigger(int id) { SetTrigger(id.ToString()); }
        public void ResetTrigger(string name) { _parameters[name] = false; }
        public void SetBool(string name, bool value) { _parameters[name] = value; }
        public bool GetBool(string name) { return _parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetFloat(string name, float value) { _parameters[name] = value; }
        public float GetFloat(string name) { return _parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }

        /// <summary>Advances the state's time; the behaviours of the state hear OnStateUpdate.</summary>
        public void Update(float deltaTime)
        {
            if (!enabled) return;
            _stateTime += deltaTime * speed;
            var info = GetCurrentAnimatorStateInfo(0);
            foreach (var b in _behaviours.ToList()) b.OnStateUpdate(this, info, 0);
        }

        /// <summary>Run by the engine each frame: a playing state moves on and, at its end, is left.</summary>
        internal static void StepAll(float deltaTime)
        {
            foreach (var a in Playing.ToList())
            {
                if (!a || a._state == "") { Playing.Remove(a); continue; }
                if (!a.gameObject.activeInHierarchy) continue;
                a.Update(deltaTime);
                if (a._stateTime < 1f) continue;
                var info = a.GetCurrentAnimatorStateInfo(0);
                a._state = "";
                foreach (var b in a._behaviours.ToList()) b.OnStateExit(a, info, 0);
            }
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            var found = _behaviours.OfType<T>().FirstOrDefault();
            if (found == null && !typeof(T).IsAbstract)
            {
                found = ScriptableObject.CreateInstance<T>();
                _behaviours.Add(found);
            }
            return found;
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour { return _behaviours.OfType<T>().ToArray(); }

    }
}
