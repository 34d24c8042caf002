/*
 * Bundles a result value with its display text and description as an immutable value, so options
 * with the same three values compare equal and hash alike.
 */
using System;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.Services
{
    public struct DialogOptionInfo<TResult> : IEquatable<DialogOptionInfo<TResult>>
    {
        public DialogOptionInfo(TResult result, IChangeableString display, IChangeableString description)
        {
            Result = result;
            Display = display;
            Description = description;
        }
        public TResult Result { get; }
        public IChangeableString Display { get; }
        public IChangeableString Description { get; }

        #region IEquatable<DialogOptionInfo<TResult>>

        /// <summary>
        /// Display and Description are compared with ==, while Result goes through static
        /// object.Equals, so two null results count as equal and a non-null result uses its own
        /// Equals.
        /// </summary>
        public bool Equals(DialogOptionInfo<TResult> other)
        {
            return
                other.Description == Description &&
                other.Display == Display &&
                Equals(other.Result, Result);
        }

        public override bool Equals(object obj)
        {
            // Null or any other type fails this test and yields false before the unboxing cast.
            if (!(obj is DialogOptionInfo<TResult>)) return false;
            var other = (DialogOptionInfo<TResult>)obj;
            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Hashes the same three values that Equals compares, so equal options give equal hash
            // codes.
            return HashCodeHelper.GetHashCode(Display, Description, Result);
        }

        public static bool operator ==(DialogOptionInfo<TResult> left, DialogOptionInfo<TResult> right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DialogOptionInfo<TResult> left, DialogOptionInfo<TResult> right)
        {
            return !(left == right);
        }

        #endregion

    }
}
