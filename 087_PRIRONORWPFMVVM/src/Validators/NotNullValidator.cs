/*
 * Null checks for reference types and for nullable value types: each returns its configured error
 * when the value is null and the optional when-predicate allows the check, and null otherwise.
 * Every constructor throws on a null error object, so a failing check always returns a non-null
 * result. MultiValidate wraps that one result in a single-item sequence.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.WPF.MVVM.Validators
{
    public class NotNullValidator<T> : IValidator<T> where T : class
    {
        public OnErrorBehavior OnErrorBehavior { get; }
        protected Predicate<T> WhenPredicate { get; }

        private readonly IChangeableString _error;

        public NotNullValidator(IChangeableString error, OnErrorBehavior onErrorBehavior)
        {
            _error = error ?? throw new ArgumentNullException(nameof(error));
            OnErrorBehavior = onErrorBehavior;
        }

        public NotNullValidator(Predicate<T> whenClause, IChangeableString error, OnErrorBehavior onErrorBehavior)
        {
            _error = error ?? throw new ArgumentNullException(nameof(error));
            WhenPredicate = whenClause;
            OnErrorBehavior = onErrorBehavior;
        }

        public virtual IChangeableString Validate(T value)
        {
            // A null predicate means the check always runs; when present, the predicate receives
            // the value even if it is null.
            if (WhenPredicate == null || WhenPredicate(value))
            {
                return value != null ? null : _error;
            }

            return null;
        }

        public IEnumerable<IChangeableString> MultiValidate(T value)
        {
            // Iterator method: Validate runs only when the sequence is enumerated, and the single
            // item is null when the value passes.
            yield return Validate(value);
        }
    }

    public class NullableNotNullValidator<T> : IValidator<T?> where T : struct
    {
        public OnErrorBehavior OnErrorBehavior { get; }
        protected Predicate<T?> WhenPredicate { get; }

        private readonly IChangeableString _error;

        public NullableNotNullValidator(IChangeableString error, OnErrorBehavior onErrorBehavior)
        {
            _error = error ?? throw new ArgumentNullException(nameof(error));
            OnErrorBehavior = onErrorBehavior;
        }

        public NullableNotNullValidator(Predicate<T?> whenClause, IChangeableString error, OnErrorBehavior onErrorBehavior)
        {
            _error = error ?? throw new ArgumentNullException(nameof(error));
            WhenPredicate = whenClause;
            OnErrorBehavior = onErrorBehavior;
        }

        public virtual IChangeableString Validate(T? value)
        {
            if (WhenPredicate == null || WhenPredicate(value))
            {
                // For T?, comparing with null tests HasValue, so 0 or any default(T) passes and
                // only a missing value fails.
                return value != null ? null : _error;
            }

            return null;
        }

        public IEnumerable<IChangeableString> MultiValidate(T? value)
        {
            yield return Validate(value);
        }
    }
}
