// Stand-in for Keiwando's BigInteger (arbitrary-size integer used for the heart count), handing the work on
// to System.Numerics.BigInteger. A value type, so an unset field is 0.
using System.Globalization;

namespace Keiwando.BigInteger
{
    public struct BigInteger
    {
        readonly System.Numerics.BigInteger value;

        BigInteger(System.Numerics.BigInteger value) { this.value = value; }

        /// <summary>Decimal digits with an optional sign; an empty string (a missing save key) is 0.</summary>
        public BigInteger(string digits)
        {
            value = string.IsNullOrWhiteSpace(digits)
                ? System.Numerics.BigInteger.Zero
                : System.Numerics.BigInteger.Parse(digits.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        public static implicit operator BigInteger(int v) { return new BigInteger(v); }
        public static implicit operator BigInteger(long v) { return new BigInteger(v); }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
        public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.value); }
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }

        public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }

        public override string ToString() { return value.ToString(CultureInfo.InvariantCulture); }
    }
}
