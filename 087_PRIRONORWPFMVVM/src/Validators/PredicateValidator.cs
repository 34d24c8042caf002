/*
 * Wraps a caller's boolean rule as a validator: when the optional when-predicate accepts the
 * value, a false result from the rule returns the configured error and true returns null. Both the
 * rule and the error message are required, and each constructor throws ArgumentNullException
 * without them.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.WPF.MVVM.Validators
{
    public class PredicateValidator<T> : IValidator<T>
    {
        public OnErrorBehavior OnErrorBehavior { get; }
        protected Predicate<T> ValidatePredicate { get; }
        protected Predicate<T> WhenPredicate { get; }

        private readonly IChangeableString _errorMessage;

        public PredicateValidator(Predicate<T> validatePredicate, IChangeableString errorMessage, OnErrorBehavior onErrorBehavior)
        {
            ValidatePredicate = validatePredicate ?? throw new ArgumentNullException(nameof(validatePredicate));
            _errorMessage = errorMessage ?? throw new ArgumentNullException(nameof(errorMessage));
            OnErrorBehavior = onErrorBehavior;
        }

        public PredicateValidator(Predicate<T> validatePredicate, Predicate<T> whenClause, IChangeableString errorMessage, OnErrorBehavior onErrorBehavior)
        {
            ValidatePredicate = validatePredicate ?? throw new ArgumentNullException(nameof(validatePredicate));
            WhenPredicate = whenClause;
            _errorMessage = errorMessage ?? throw new ArgumentNullException(nameof(errorMessage));
            OnErrorBehavior = onErrorBehavior;
        }

        public virtual IChangeableString Validate(T value)
        {
            if (WhenPredicate == null || WhenPredicate(value))
            {
                // The rule returns true for valid input; e.g. with x => x > 0 and value -1 the
                // rule gives false, so the error message is returned.
                return !ValidatePredicate(value) ? _errorMessage : null;
            }

            return null;
        }

        public IEnumerable<IChangeableString> MultiValidate(T value)
        {
            // Single-item sequence whose item is null on success; Validate runs only when the
            // sequence is enumerated.
            yield return Validate(value);
        }
    }
}
