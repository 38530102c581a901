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
        public bool loop { get { return false; } }

        public bool IsName(string name) { return name == _name || name == "Base Layer." + _name; }
    }
}
