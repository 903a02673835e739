// Replacement for CodeStage Anti-Cheat Toolkit's ObscuredInt: keeps the value as it is.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>, IComparable<int>, IComparable, IFormattable
    {
        public int hiddenValue;

        public ObscuredInt(int value) { hiddenValue = value; }

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.hiddenValue;
        public static implicit operator ObscuredFloat(ObscuredInt value) => new ObscuredFloat(value.hiddenValue);
        public static ObscuredInt operator ++(ObscuredInt value) => new ObscuredInt(value.hiddenValue + 1);
        public static ObscuredInt operator --(ObscuredInt value) => new ObscuredInt(value.hiddenValue - 1);
        public static bool operator ==(ObscuredInt a, ObscuredInt b) => a.hiddenValue == b.hiddenValue;
        public static bool operator !=(ObscuredInt a, ObscuredInt b) => a.hiddenValue != b.hiddenValue;

        public bool Equals(ObscuredInt other) => hiddenValue == other.hiddenValue;
        public override bool Equals(object obj) => obj is ObscuredInt o ? Equals(o) : obj is int i && hiddenValue == i;
        public override int GetHashCode() => hiddenValue.GetHashCode();
        public int CompareTo(ObscuredInt other) => hiddenValue.CompareTo(other.hiddenValue);
        public int CompareTo(int other) => hiddenValue.CompareTo(other);
        public int CompareTo(object obj) => obj is ObscuredInt o ? CompareTo(o) : hiddenValue.CompareTo(obj);
        public override string ToString() => hiddenValue.ToString();
        public string ToString(string format) => hiddenValue.ToString(format);
        public string ToString(IFormatProvider provider) => hiddenValue.ToString(provider);
        public string ToString(string format, IFormatProvider provider) => hiddenValue.ToString(format, provider);
    }
}
