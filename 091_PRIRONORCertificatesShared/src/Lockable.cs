/*
 * Pairs a value with a locked flag in an immutable struct that compares by value. Two instances
 * are equal only when their flags match and their values match. Values match when they are the
 * same reference, including both null, or when the other value's Equals accepts this one.
 */
namespace PRIRONOR.Certificates.Shared
{
    using System;
    using System.Diagnostics;
    using PRIRONOR.Certificates.DDD.Core;

    [DebuggerDisplay("Locked:{Locked} ::{Value}")]
    public struct Lockable<T> : IEquatable<Lockable<T>>
    {
        public T Value { get; }

        public bool Locked { get; }

        /// <summary>
        /// Starts unlocked, which is the same flag that default(Lockable&lt;T&gt;) carries.
        /// </summary>
        public Lockable(T value)
        {
            this.Value = value;
            this.Locked = false;
        }

        public Lockable(T value, bool locked)
        {
            this.Value = value;
            this.Locked = locked;
        }

        public override bool Equals(object obj)
        {
            if (obj is Lockable<T>)
            {
                var value = (Lockable<T>)obj;
                return this.Equals(value);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.GetHashCode(this.Locked, this.Value);
        }

        public bool Equals(Lockable<T> other)
        {
            if (other.Locked != this.Locked)
            {
                return false;
            }

            // The object casts test reference identity first. Boxing gives value-type values
            // separate objects, so they always fall through to Equals. A null other value yields
            // false.
            if ((object)other.Value != (object)this.Value)
            {
                return other.Value?.Equals(this.Value) ?? false;
            }

            return true;
        }

        public static bool operator ==(Lockable<T> left, Lockable<T> right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Lockable<T> left, Lockable<T> right)
        {
            return !(left == right);
        }

    }
}
