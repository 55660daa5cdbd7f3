// Stand-in for Unity's TrackedReference: base of engine-owned handles such as AnimationState.
namespace UnityEngine
{
    public class TrackedReference
    {
        protected TrackedReference()
        {
        }

        /// <summary>
        /// By reference here; Unity compares the wrapped engine handles instead.
        /// </summary>
        public static bool operator ==(TrackedReference x, TrackedReference y) { return ReferenceEquals(x, y); }
        public static bool operator !=(TrackedReference x, TrackedReference y) { return !ReferenceEquals(x, y); }
        public static implicit operator bool(TrackedReference exists) { return !ReferenceEquals(exists, null); }

        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
