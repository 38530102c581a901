// Stand-in for UnityEngine.AnimatorStateInfo: which state an animator is in and how far through it.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name, float normalizedTime, float length)
        {
            _name = name ?? "";
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        public float normalizedTime { get; }
        public float length { get; }
        public int shortNameHash { get { return Animator.StringToHash(_name); } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + _name); } }
        public bool loop { get { return false; } }

        public bool IsName(string name) { return name == _name || name == "Base Layer." + _name; }
        public bool IsTag(string tag) { return false; }
    }
}
