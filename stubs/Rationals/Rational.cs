// Stand-in for the Rationals library (not served by NuGet): an exact rational number over
// BigInteger with the members that the program calls.
using System;
using System.Numerics;

namespace Rationals
{
    public readonly struct Rational : IEquatable<Rational>, IComparable<Rational>
    {
        public Rational(BigInteger numerator, BigInteger denominator)
        {
            Numerator = numerator;
            Denominator = denominator;
        }

        public BigInteger Numerator { get; }
        public BigInteger Denominator { get; }

        public static Rational Zero => new Rational(0, 1);
        public static Rational One => new Rational(1, 1);
        public static Rational NaN => new Rational(0, 0);

        public bool IsNaN => Denominator.IsZero;
        public bool IsZero => !IsNaN && Numerator.IsZero;

        /// <summary>Reduced form with a positive denominator (NaN stays NaN).</summary>
        public Rational CanonicalForm
        {
            get
            {
                if (IsNaN) return NaN;
                if (Numerator.IsZero) return Zero;
                var gcd = BigInteger.GreatestCommonDivisor(Numerator, Denominator);
                var sign = Denominator.Sign;
                return new Rational(sign * Numerator / gcd, sign * Denominator / gcd);
            }
        }

        /// <summary>
        /// The rational nearest in the continued-fraction sense to value within tolerance; a
        /// tolerance of 0 gives the double's exact value.
        /// </summary>
        public static Rational Approximate(double value, double tolerance = 0)
        {
            if (double.IsNaN(value) || double.IsInfinity(value)) return NaN;
            var exact = FromDouble(value);
            if (tolerance <= 0) return exact;
            // continued fraction convergents of the exact value, computed exactly
            BigInteger n = exact.Numerator, d = exact.Denominator;
            BigInteger h0 = 0, h1 = 1, k0 = 1, k1 = 0;
            while (true)
            {
                var a = BigInteger.Divide(n, d);
                if (n.Sign < 0 && a * d != n) a -= 1;
                var h2 = a * h1 + h0; var k2 = a * k1 + k0;
                h0 = h1; h1 = h2; k0 = k1; k1 = k2;
                var approx = new Rational(h1, k1);
                var rem = n - a * d;
                if (rem.IsZero || Math.Abs((double)(approx - exact)) <= tolerance) return approx.CanonicalForm;
                n = d; d = rem;
            }
        }

        private static Rational FromDouble(double value)
        {
            var bits = BitConverter.DoubleToInt64Bits(value);
            var negative = bits < 0;
            var exponent = (int)((bits >> 52) & 0x7FF);
            var mantissa = bits & 0xFFFFFFFFFFFFFL;
            if (exponent == 0) exponent++; else mantissa |= 1L << 52;
            exponent -= 1075;
            BigInteger num = mantissa, den = 1;
            if (exponent > 0) num <<= exponent; else den <<= -exponent;
            if (negative) num = -num;
            return new Rational(num, den).CanonicalForm;
        }

        public static implicit operator Rational(int value) => new Rational(value, 1);
        public static implicit operator Rational(long value) => new Rational(value, 1);
        public static implicit operator Rational(BigInteger value) => new Rational(value, 1);
        public static explicit operator double(Rational r) => r.IsNaN ? double.NaN : (double)r.Numerator / (double)r.Denominator;

        public static Rational operator -(Rational r) => new Rational(-r.Numerator, r.Denominator);
        public static Rational operator +(Rational l, Rational r) =>
            new Rational(l.Numerator * r.Denominator + r.Numerator * l.Denominator, l.Denominator * r.Denominator).CanonicalForm;
        public static Rational operator -(Rational l, Rational r) => l + (-r);
        public static Rational operator *(Rational l, Rational r) =>
            new Rational(l.Numerator * r.Numerator, l.Denominator * r.Denominator).CanonicalForm;
        public static Rational operator /(Rational l, Rational r) =>
            new Rational(l.Numerator * r.Denominator, l.Denominator * r.Numerator).CanonicalForm;

        public int CompareTo(Rational other)
        {
            var a = CanonicalForm; var b = other.CanonicalForm;
            return (a.Numerator * b.Denominator).CompareTo(b.Numerator * a.Denominator);
        }

        public static bool operator <(Rational l, Rational r) => !l.IsNaN && !r.IsNaN && l.CompareTo(r) < 0;
        public static bool operator >(Rational l, Rational r) => !l.IsNaN && !r.IsNaN && l.CompareTo(r) > 0;
        public static bool operator <=(Rational l, Rational r) => !l.IsNaN && !r.IsNaN && l.CompareTo(r) <= 0;
        public static bool operator >=(Rational l, Rational r) => !l.IsNaN && !r.IsNaN && l.CompareTo(r) >= 0;
        public static bool operator ==(Rational l, Rational r) => l.Equals(r);
        public static bool operator !=(Rational l, Rational r) => !l.Equals(r);

        public bool Equals(Rational other)
        {
            if (IsNaN || other.IsNaN) return IsNaN && other.IsNaN;
            var a = CanonicalForm; var b = other.CanonicalForm;
            return a.Numerator == b.Numerator && a.Denominator == b.Denominator;
        }

        public override bool Equals(object obj) => obj is Rational r && Equals(r);
        public override int GetHashCode() { var c = CanonicalForm; return HashCode.Combine(c.Numerator, c.Denominator); }
        public override string ToString() => IsNaN ? "NaN" : (Denominator.IsOne ? Numerator.ToString() : Numerator + "/" + Denominator);
    }
}
