using CSharpFunctionalExtensions;
using System;
using System.Globalization;

namespace NorreRo.Common.Domain.Common.ValueObjects
{
    /// <summary>
    /// Defines EnumValueObject for <see cref="FlagsAttribute"/>.
    /// It provides the concatenation opportunity.
    /// </summary>
    /// <typeparam name="T">Class type that implements the specific enum</typeparam>
    public abstract class FlagsEnumValueObject<T> : EnumValueObject<T, int> where T : FlagsEnumValueObject<T>
    {
        private const string FlagEnumNotFoundMessage = "Flag value {0} is not found for the type {1}";

        /// <summary>
        /// Provides base initialization for <see cref="FlagsAttribute"/>.
        /// </summary>
        /// <param name="id">Id value</param>
        /// <param name="name">Name value</param>
        protected FlagsEnumValueObject(int id, string name) : base(id, name)
        {
        }

        /// <summary>
        /// Provides bitwise or operation between two specified types.
        /// </summary>
        /// <param name="other">The other <see cref="FlagsEnumValueObject"/> object</param>
        /// <returns>New instance of the typed <see cref="FlagsEnumValueObject"/></returns>
        /// <exception cref="ArgumentNullException">When the <see cref="other"/> parameter is null</exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">When the <see cref="other"/> parameter value is unknown</exception>
        public virtual T BitwiseOr(FlagsEnumValueObject<T> other)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }

            // Combining Initial (0) with any stage returns that stage, since 0 adds no bits.
            var flagId = Id | other.Id;

            // The combined id must match a declared instance; for example 1 | 2 = 3 must itself be
            // defined.
            var maybeResult = All.TryFirst(x => x.Id == flagId);
            if (maybeResult.HasNoValue)
            {
                throw new System.Collections.Generic.KeyNotFoundException(
                    string.Format(CultureInfo.InvariantCulture, FlagEnumNotFoundMessage, flagId, GetType()));
            }

            return maybeResult.Value;
        }

        /// <summary>
        /// Provides alias for BitwiseOr operation.
        /// </summary>
        /// <param name="left">Left part of the expression</param>
        /// <param name="right">Right part of the expression</param>
        /// <returns>New instance of the typed <see cref="FlagsEnumValueObject"/>. If left or right value is null then return null.</returns>
        public static T operator |(FlagsEnumValueObject<T> left, FlagsEnumValueObject<T> right)
        {
            // A null left operand gives null, while a null right operand throws
            // ArgumentNullException from BitwiseOr.
            return left?.BitwiseOr(right);
        }
    }
}
