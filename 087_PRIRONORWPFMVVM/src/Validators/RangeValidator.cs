/*
 * Checks comparable values against a Range<T>, returning the configured error when Range.IsInRange
 * rejects the value and null otherwise. RangeValidator handles any IComparable<T>, while
 * NullableRangeValidator handles T? and counts a missing value as a failure. An optional
 * when-predicate can switch the check off, in which case null is returned, and every constructor
 * requires the error object.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.WPF.MVVM.Validators
{
    public class RangeValidator<T> : IValidator<T> where T : IComparable<T>
    {
        public OnErrorBehavior OnErrorBehavior { get; }
        protected Range<T> Range { get; }
        protected Predicate<T> WhenPredicate { get; }

        private readonly IChangeableString _error;

        public RangeValidator(Range<T> range, IChangeableString error, OnErrorBehavior onErrorBehavior)
        {
            // The range is stored as given with no checks, so its own IsInRange alone decides
            // which values count as inside.
            Range = range;
            _error = error ?? throw new ArgumentNullException(nameof(error));
            OnErrorBehavior = onErrorBehavior;
        }

        public RangeValidator(Range<T> range, Predicate<T> whenClause, IChangeableString error, OnErrorBehavior onErrorBehavior)
        {
            Range = range;
            _error = error ?? throw new ArgumentNullException(nameof(error));
            OnErrorBehavior = onErrorBehavior;
            WhenPredicate = whenClause;
        }

        public virtual IChangeableString Validate(T value)
        {
            if (WhenPredicate == null || WhenPredicate(value))
            {
                // Whether the bounds are inclusive follows entirely from Range<T>.IsInRange, not
                // from this class.
                return !Range.IsInRange(value) ? _error : null;
            }

            return null;
        }

        public IEnumerable<IChangeableString> MultiValidate(T value)
        {
            yield return Validate(value);
        }
    }

    public class NullableRangeValidator<T> : IValidator<T?> where T : struct, IComparable<T>
    {
        public OnErrorBehavior OnErrorBehavior { get; }
        protected Range<T> Range { get; }
        protected Predicate<T?> WhenPredicate { get; }

        private readonly IChangeableString _error;

        public NullableRangeValidator(Range<T> range, IChangeableString error, OnErrorBehavior onErrorBehavior)
        {
            Range = range;
            _error = error ?? throw new ArgumentNullException(nameof(error));
            OnErrorBehavior = onErrorBehavior;
        }

        public NullableRangeValidator(Range<T> range, Predicate<T?> whenClause, IChangeableString error, OnErrorBehavior onErrorBehavior)
        {
            Range = range;
            _error = error ?? throw new ArgumentNullException(nameof(error));
            OnErrorBehavior = onErrorBehavior;
            WhenPredicate = whenClause;
        }

        public virtual IChangeableString Validate(T? value)
        {
            if (WhenPredicate == null || WhenPredicate(value))
            {
                // Null is reported before IsInRange is reached, so value.Value is only read when a
                // value exists; a null input fails whatever the range is.
                return value == null || !Range.IsInRange(value.Value) ? _error : null;
            }

            return null;

        }

        public IEnumerable<IChangeableString> MultiValidate(T? value)
        {
            // One-item sequence built lazily on enumeration; the item is null when the value
            // passes.
            yield return Validate(value);
        }
    }
}
