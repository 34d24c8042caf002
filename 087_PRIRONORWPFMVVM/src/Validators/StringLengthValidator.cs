/*
 * Checks that a string's length lies in a Range<int>, returning the configured message when
 * IsInRange rejects the length and null otherwise. A null string passes before the when-predicate
 * is consulted, so the predicate never sees null.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.WPF.MVVM.Validators
{
    public class StringLengthValidator : IValidator<string>
    {
        public OnErrorBehavior OnErrorBehavior { get; }
        protected Predicate<string> WhenPredicate { get; }
        protected Range<int> LengthRange { get; }

        private readonly IChangeableString _errorMessage;

        /// <summary>
        /// Protected constructor for subclasses; it leaves the error message null, so a failing
        /// check through the base Validate returns null unless a subclass overrides Validate.
        /// </summary>
        protected StringLengthValidator(Range<int> lengthRange, OnErrorBehavior onErrorBehavior)
        {
            LengthRange = lengthRange;
            OnErrorBehavior = onErrorBehavior;
        }

        public StringLengthValidator(Range<int> lengthRange, IChangeableString errorMessage, OnErrorBehavior onErrorBehavior)
        {
            _errorMessage = errorMessage;
            LengthRange = lengthRange;
            OnErrorBehavior = onErrorBehavior;
        }

        public StringLengthValidator(Range<int> lengthRange, Predicate<string> whenClause, IChangeableString errorMessage, OnErrorBehavior onErrorBehavior)
        {
            _errorMessage = errorMessage;
            LengthRange = lengthRange;
            OnErrorBehavior = onErrorBehavior;
            WhenPredicate = whenClause;
        }

        public virtual IChangeableString Validate(string value)
        {
            // Null counts as valid here, ahead of the predicate, so this check never fails on a
            // missing value.
            if (value == null) return null;

            if (WhenPredicate == null || WhenPredicate(value))
            {
                // Only Length is compared, e.g. "abc" checks 3 against the range and an empty
                // string checks 0.
                return !LengthRange.IsInRange(value.Length) ? _errorMessage : null;
            }

            return null;
        }

        public IEnumerable<IChangeableString> MultiValidate(string value)
        {
            yield return Validate(value);
        }
    }
}
