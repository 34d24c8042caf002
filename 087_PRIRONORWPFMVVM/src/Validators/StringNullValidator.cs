/*
 * Treats null and empty strings alike as missing, returning the configured error for either when
 * the optional when-predicate allows the check, and null otherwise. MultiValidate wraps that
 * single result in a one-item sequence.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.WPF.MVVM.Validators
{
    public class StringNullValidator : IValidator<string>
    {
        protected Predicate<string> WhenPredicate { get; }

        private readonly IChangeableString _error;

        public StringNullValidator(IChangeableString error, OnErrorBehavior onErrorBehavior)
        {
            _error = error ?? throw new ArgumentNullException(nameof(error));
            OnErrorBehavior = onErrorBehavior;
        }

        public StringNullValidator(Predicate<string> whenClause, IChangeableString error, OnErrorBehavior onErrorBehavior)
        {
            _error = error ?? throw new ArgumentNullException(nameof(error));
            OnErrorBehavior = onErrorBehavior;
            WhenPredicate = whenClause;
        }

        public OnErrorBehavior OnErrorBehavior { get; }

        public virtual IChangeableString Validate(string value)
        {
            if (WhenPredicate == null || WhenPredicate(value))
            {
                // IsNullOrEmpty makes "" fail, but "   " passes because whitespace is not
                // examined.
                return !string.IsNullOrEmpty(value) ? null : _error;
            }

            return null;
        }

        public IEnumerable<IChangeableString> MultiValidate(string value)
        {
            yield return Validate(value);
        }
    }
}
