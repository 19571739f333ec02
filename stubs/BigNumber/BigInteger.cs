// Stand-in for the BigNumber plug-in's BigInteger: whole numbers of any size, from a string or an
// integer, with the arithmetic and comparisons the game uses, handed on to System.Numerics.
namespace BigNumber
{
    public readonly struct BigInteger
    {
        readonly System.Numerics.BigInteger _value;

        BigInteger(System.Numerics.BigInteger value) { _value = value; }
        public BigInteger(string value) : this(System.Numerics.BigInteger.Parse(value)) { }
        public BigInteger(long value) : this(new System.Numerics.BigInteger(value)) { }

        public static implicit operator BigInteger(int value) { return new BigInteger(value); }
        public static implicit operator BigInteger(long value) { return new BigInteger(value); }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a._value + b._value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a._value - b._value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a._value * b._value); }
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a._value / b._value); }
        public static BigInteger operator %(BigInteger a, BigInteger b) { return new BigInteger(a._value % b._value); }
        public static bool operator <(BigInteger a, BigInteger b) { return a._value < b._value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a._value > b._value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a._value <= b._value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a._value >= b._value; }
        public static bool operator ==(BigInteger a, BigInteger b) { return a._value == b._value; }
        public static bool operator !=(BigInteger a, BigInteger b) { return a._value != b._value; }

        public override bool Equals(object obj) { return obj is BigInteger b && b._value == _value; }
        public override int GetHashCode() { return _value.GetHashCode(); }
        public override string ToString() { return _value.ToString(); }
    }
}
