// Replacement for CodeStage Anti-Cheat Toolkit's ObscuredString: keeps the value as it is.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        public string hiddenValue;

        public ObscuredString() { }
        public ObscuredString(string value) { hiddenValue = value; }

        public static implicit operator ObscuredString(string value) => value == null ? null : new ObscuredString(value);
        public static implicit operator string(ObscuredString value) => value?.hiddenValue;

        public bool Equals(ObscuredString other) => other is not null && hiddenValue == other.hiddenValue;
        public override bool Equals(object obj) => obj is ObscuredString o ? Equals(o) : obj is string s && hiddenValue == s;
        public override int GetHashCode() => hiddenValue?.GetHashCode() ?? 0;
        public override string ToString() => hiddenValue;
    }
}
