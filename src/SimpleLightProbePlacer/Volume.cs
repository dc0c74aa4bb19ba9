/*
 * Serializable value type that pairs an origin and a size, with value equality, hashing and a
 * readable string form.
 */
using UnityEngine;

namespace SimpleLightProbePlacer {
    [System.Serializable]
    public struct Volume {
        [SerializeField]
        private Vector3 m_origin;
        [SerializeField]
        private Vector3 m_size;

        public Volume( Vector3 origin, Vector3 size ) {
            m_origin = origin;
            m_size = size;
        }

        public Vector3 Origin
        {
            get { return m_origin; }
        }

        public Vector3 Size
        {
            get { return m_size; }
        }

        public static bool operator ==(Volume left, Volume right) {
            return left.Equals( right );
        }

        public static bool operator !=(Volume left, Volume right) {
            return !left.Equals( right );
        }

        public bool Equals(Volume other) {
            // Unity's Vector3 == compares approximately, so nearly equal vectors count as equal
            // here.
            return Origin == other.Origin && Size == other.Size;
        }

        public override bool Equals( object obj ) {
            if (ReferenceEquals( null, obj ))
                return false;
            // Rejects null and non-Volume objects before unboxing into the typed overload.
            return obj is Volume && Equals( (Volume) obj );
        }

        public override int GetHashCode() {
            // unchecked lets the multiply by 397 wrap on overflow instead of throwing; the XOR
            // then mixes in the size hash.
            unchecked {
                return (Origin.GetHashCode() * 397) ^ Size.GetHashCode();
            }
        }

        public override string ToString() {
            return string.Format( "Origin: {0}, Size: {1}", Origin, Size );
        }
    }
}
