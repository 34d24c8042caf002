/*
 * Immutable pairing of a value with a locked flag. The static Lockable class offers factories, and
 * the struct's SetLock and Set return new instances instead of changing the current one. Two
 * instances are equal when both their flags and their values match.
 */
using PRIRONOR.Certificates.DDD.Core;
using System;

namespace PRIRONOR.Certificates.Shared.Types
{
    public static class Lockable
    {
        public static Lockable<T> Empty<T>(bool locked)
        {
            return new Lockable<T>(default(T), locked);
        }

        public static Lockable<T> Create<T>(T value, bool locked = false)
        {
            return new Lockable<T>(value, locked);
        }
    }

    [System.Diagnostics.DebuggerDisplay("Locked:{Locked} ::{Value}")]
    public struct Lockable<T> : IEquatable<Lockable<T>>
    {
        /// <summary>
        /// The result is unlocked. default(Lockable&lt;T&gt;) is likewise unlocked and holds a
        /// default value.
        /// </summary>
        public Lockable(T value)
        {
            Value = value;
            Locked = false;
        }

        public Lockable(T value, bool locked)
        {
            Value = value;
            Locked = locked;
        }

        public T Value { get; }
        public bool Locked { get; }

        public override string ToString()
        {
            return $"{Value} -> Locked:{Locked}";
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Lockable<T>))
            {
                return false;
            }

            return Equals((Lockable<T>) obj);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.GetHashCode(Locked, Value);
        }

        public bool Equals(Lockable<T> other)
        {
            // object.Equals on the values accepts null on either side.
            return Locked == other.Locked && Equals(other.Value, Value);
        }

        public static bool operator ==(Lockable<T> left, Lockable<T> right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Lockable<T> left, Lockable<T> right)
        {
            return !(left == right);
        }

        public Lockable<T> SetLock(bool locked)
        {
            return new Lockable<T>(Value, locked);
        }

        /// <summary>
        /// Replaces both parts. Omitting value resets it to default(T), so Set(true) locks and
        /// clears the value, whereas SetLock keeps it.
        /// </summary>
        public Lockable<T> Set(bool locked, T value = default(T))
        {
            return new Lockable<T>(value, locked);
        }
    }
}
