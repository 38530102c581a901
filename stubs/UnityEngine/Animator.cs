// Stand-in for UnityEngine.Animator: keeps its parameters and the state it was asked to play, and sends
// StateMachineBehaviour enter and exit messages to its behaviours when its state changes. Its controller is
// not written, so, as with a blank prefab, it holds the behaviours the code asks it for (GetBehaviour
// makes one when none is held), and those a prefab view names in ControllerBehaviours; they sit on the state
// machine and so hear every state change. With no transitions written, triggers are kept as parameters
// (GetBool reads them) until ResetTrigger. With no controller data, a state that is played runs on frames for
// a fixed length and then ends, sending OnStateExit, so code that waits for a state to end goes on; the
// animator keeps the state's name. A bool parameter named as the state holds it, as a transition's condition
// would, until the bool is cleared.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private const float StateLength = 1f;

        [SerializeField] private List<string> ControllerBehaviours = new List<string>();

        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private readonly List<StateMachineBehaviour> _behaviours = new List<StateMachineBehaviour>();
        private bool _controllerMade;
        private string _state = "";
        private float _stateTime;
        private bool _ended;

        public float speed { get; set; } = 1f;

        private List<StateMachineBehaviour> Behaviours
        {
            get
            {
                if (!_controllerMade)
                {
                    _controllerMade = true;
                    foreach (var typeName in ControllerBehaviours)
                        _behaviours.Add(Make(Resources.Kind(typeName)));
                }
                return _behaviours;
            }
        }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            var old = GetCurrentAnimatorStateInfo(0);
            bool wasPlaying = _state != "" && !_ended, changed = stateName != _state;
            _state = stateName;
            _stateTime = normalizedTime;
            _ended = false;
            if (!changed) return;
            if (wasPlaying)
                foreach (var b in Behaviours.ToList()) b.OnStateExit(this, old, 0);
            var now = GetCurrentAnimatorStateInfo(0);
            foreach (var b in Behaviours.ToList()) b.OnStateEnter(this, now, 0);
        }


        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(_state, _stateTime / StateLength, StateLength); }

        public void SetTrigger(string name) { _parameters[name] = true; }
        public void SetTrigger(int id) { SetTrigger(id.ToString()); }
        public void ResetTrigger(string name) { _parameters[name] = false; }
        public void SetBool(string name, bool value) { _parameters[name] = value; }
        public bool GetBool(string name) { return _parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetFloat(string name, float value) { _parameters[name] = value; }
        public float GetFloat(string name) { return _parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }

        /// <summary>Advances the state's time (the engine calls it each frame); the behaviours hear OnStateUpdate,
        /// and OnStateExit when the state ends.</summary>
        public void Update(float deltaTime)
        {
            if (!enabled) return;
            _stateTime += deltaTime * speed;
            var info = GetCurrentAnimatorStateInfo(0);
            foreach (var b in Behaviours.ToList()) b.OnStateUpdate(this, info, 0);
            if (_state == "" || _ended || _stateTime < StateLength || GetBool(_state)) return;
            _ended = true;
            foreach (var b in Behaviours.ToList()) b.OnStateExit(this, info, 0);
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            var found = Behaviours.OfType<T>().FirstOrDefault();
            if (found == null && !typeof(T).IsAbstract)
            {
                found = (T)Make(typeof(T));
                _behaviours.Add(found);
            }
            return found;
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour { return Behaviours.OfType<T>().ToArray(); }

        /// <summary>A behaviour as a blank controller holds it: its serialized fields are blank, but for the values
        /// in Resources/Views/<type>.json.</summary>
        private static StateMachineBehaviour Make(Type type)
        {
            var behaviour = ScriptableObject.CreateUnloaded(type);
            Blank.Fill(behaviour, 0);
            var values = Resources.Load<TextAsset>("Views/" + type.Name);
            if (values != null) JsonUtility.FromJsonOverwrite(values.text, behaviour);
            behaviour.Loaded();
            return (StateMachineBehaviour)behaviour;
        }
    }
}
