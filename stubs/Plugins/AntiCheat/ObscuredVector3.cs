// Replacement for CodeStage Anti-Cheat Toolkit's ObscuredVector3: keeps the value as it is.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredVector3 : IEquatable<ObscuredVector3>
    {
        public float x;
        public float y;
        public float z;

        public ObscuredVector3(Vector3 value) { x = value.x; y = value.y; z = value.z; }

        public static implicit operator ObscuredVector3(Vector3 value) => new ObscuredVector3(value);
        public static implicit operator Vector3(ObscuredVector3 value) => new Vector3(value.x, value.y, value.z);

        public bool Equals(ObscuredVector3 other) => x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);
        public override bool Equals(object obj) => obj is ObscuredVector3 o ? Equals(o) : obj is Vector3 v && Equals((ObscuredVector3)v);
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => ((Vector3)this).ToString();
    }
}
