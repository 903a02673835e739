// Stand-in for the Unity engine: Bounds, an axis-aligned bounding box.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    // Serialize only the fields, as Unity does; computed properties like normalized would recurse.
    [Serializable, JsonObject(MemberSerialization.Fields)]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 size
        {
            get => extents * 2f;
            set => extents = value * 0.5f;
        }

        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public override string ToString() => $"Center: {center}, Extents: {extents}";
    }
}
