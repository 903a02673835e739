// Replacement for CodeStage Anti-Cheat Toolkit's ObscuredBool: keeps the value as it is.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        public bool hiddenValue;

        public ObscuredBool(bool value) { hiddenValue = value; }

        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool value) => value.hiddenValue;
        public static bool operator ==(ObscuredBool a, ObscuredBool b) => a.hiddenValue == b.hiddenValue;
        public static bool operator !=(ObscuredBool a, ObscuredBool b) => a.hiddenValue != b.hiddenValue;

        public bool Equals(ObscuredBool other) => hiddenValue == other.hiddenValue;
        public override bool Equals(object obj) => obj is ObscuredBool o ? Equals(o) : obj is bool b && hiddenValue == b;
        public override int GetHashCode() => hiddenValue.GetHashCode();
        public override string ToString() => hiddenValue.ToString();
    }
}
