// Stand-in for Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes value types. Here each
// holds its plain value: the implicit conversions let the game's code read and write it as
// int/float/string/bool, and arithmetic and comparisons go through those conversions.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        /// <summary>
        /// The value sits in memory as it is, with no crypto key and no tamper check, unlike
        /// Anti-Cheat Toolkit, which keeps it encrypted and can report a change to its cheating
        /// detector.
        /// </summary>
        private int value;

        private ObscuredInt(int value) { this.value = value; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.value; }
        public static ObscuredInt operator ++(ObscuredInt input) { return new ObscuredInt(input.value + 1); }
        public static ObscuredInt operator --(ObscuredInt input) { return new ObscuredInt(input.value - 1); }

        public bool Equals(ObscuredInt other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is ObscuredInt o ? value == o.value : obj is int i && value == i; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
    }

    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        private float value;

        private ObscuredFloat(float value) { this.value = value; }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.value; }
        public static ObscuredFloat operator ++(ObscuredFloat input) { return new ObscuredFloat(input.value + 1f); }
        public static ObscuredFloat operator --(ObscuredFloat input) { return new ObscuredFloat(input.value - 1f); }

        public bool Equals(ObscuredFloat other) { return value.Equals(other.value); }
        public override bool Equals(object obj) { return obj is ObscuredFloat o ? value.Equals(o.value) : obj is float f && value.Equals(f); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
        public string ToString(string format) { return value.ToString(format); }
    }

    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        private bool value;

        private ObscuredBool(bool value) { this.value = value; }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.value; }

        public bool Equals(ObscuredBool other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is ObscuredBool o ? value == o.value : obj is bool b && value == b; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
    }

    /// <summary>A reference type, as the original: an unset field is null.</summary>
    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        private readonly string value;

        private ObscuredString(string value) { this.value = value; }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return value?.value; }

        public static bool operator ==(ObscuredString a, ObscuredString b) { return (string)a == (string)b; }
        public static bool operator !=(ObscuredString a, ObscuredString b) { return (string)a != (string)b; }

        public bool Equals(ObscuredString other) { return other is not null && value == other.value; }
        public override bool Equals(object obj) { return obj is ObscuredString o ? value == o.value : obj is string s && value == s; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value; }
    }
}
