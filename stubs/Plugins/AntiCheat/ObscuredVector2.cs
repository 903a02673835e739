// Replacement for CodeStage Anti-Cheat Toolkit's ObscuredVector2: keeps the value as it is.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredVector2 : IEquatable<ObscuredVector2>
    {
        public float x;
        public float y;

        public ObscuredVector2(Vector2 value) { x = value.x; y = value.y; }

        public static implicit operator ObscuredVector2(Vector2 value) => new ObscuredVector2(value);
        public static implicit operator Vector2(ObscuredVector2 value) => new Vector2(value.x, value.y);

        public bool Equals(ObscuredVector2 other) => x.Equals(other.x) && y.Equals(other.y);
        public override bool Equals(object obj) => obj is ObscuredVector2 o ? Equals(o) : obj is Vector2 v && Equals((ObscuredVector2)v);
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => ((Vector2)this).ToString();
    }
}
