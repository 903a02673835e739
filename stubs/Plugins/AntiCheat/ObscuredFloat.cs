// Replacement for CodeStage Anti-Cheat Toolkit's ObscuredFloat: keeps the value as it is.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>, IComparable<float>, IComparable, IFormattable
    {
        public float hiddenValue;

        public ObscuredFloat(float value) { hiddenValue = value; }

        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat(value);
        public static implicit operator float(ObscuredFloat value) => value.hiddenValue;
        public static ObscuredFloat operator ++(ObscuredFloat value) => new ObscuredFloat(value.hiddenValue + 1);
        public static ObscuredFloat operator --(ObscuredFloat value) => new ObscuredFloat(value.hiddenValue - 1);
        public static bool operator ==(ObscuredFloat a, ObscuredFloat b) => a.hiddenValue == b.hiddenValue;
        public static bool operator !=(ObscuredFloat a, ObscuredFloat b) => a.hiddenValue != b.hiddenValue;

        public bool Equals(ObscuredFloat other) => hiddenValue.Equals(other.hiddenValue);
        public override bool Equals(object obj) => obj is ObscuredFloat o ? Equals(o) : obj is float f && hiddenValue.Equals(f);
        public override int GetHashCode() => hiddenValue.GetHashCode();
        public int CompareTo(ObscuredFloat other) => hiddenValue.CompareTo(other.hiddenValue);
        public int CompareTo(float other) => hiddenValue.CompareTo(other);
        public int CompareTo(object obj) => obj is ObscuredFloat o ? CompareTo(o) : hiddenValue.CompareTo(obj);
        public override string ToString() => hiddenValue.ToString();
        public string ToString(string format) => hiddenValue.ToString(format);
        public string ToString(IFormatProvider provider) => hiddenValue.ToString(provider);
        public string ToString(string format, IFormatProvider provider) => hiddenValue.ToString(format, provider);
    }
}
