/*
 * Adapts caller-supplied validation functions into validators: ExternalValidator passes the
 * function's error objects through, while ExternalStringValidator wraps each returned string with
 * ChangeableString.Create. Both skip the function entirely and return an empty sequence when the
 * when-predicate rejects the value. Validate reports only the first error produced by
 * MultiValidate, or null when there is none.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.WPF.MVVM.Validators
{
    public class ExternalValidator<T> : IValidator<T>
    {
        protected Func<T, IEnumerable<IChangeableString>> ValidateAction { get; }
        protected Predicate<T> WhenPredicate { get; }

        public ExternalValidator(Func<T, IEnumerable<IChangeableString>> validateAction, OnErrorBehavior onErrorBehavior)
        {
            ValidateAction = validateAction ?? throw new ArgumentNullException(nameof(validateAction));
            OnErrorBehavior = onErrorBehavior;
        }

        public ExternalValidator(Func<T, IEnumerable<IChangeableString>> validateAction, Predicate<T> whenClause, OnErrorBehavior onErrorBehavior)
        {
            ValidateAction = validateAction ?? throw new ArgumentNullException(nameof(validateAction));
            WhenPredicate = whenClause;
            OnErrorBehavior = onErrorBehavior;
        }

        public OnErrorBehavior OnErrorBehavior { get; }

        public virtual IChangeableString Validate(T value)
        {
            // FirstOrDefault turns an empty sequence, including the one from a rejected
            // when-predicate, into null; with two errors from the function, only the first is
            // returned.
            return MultiValidate(value)?.FirstOrDefault();
        }

        public IEnumerable<IChangeableString> MultiValidate(T value)
        {
            // This is not an iterator method, so the predicate and ValidateAction run as soon as
            // MultiValidate is called rather than when the result is enumerated.
            return WhenPredicate == null || WhenPredicate(value) ? ValidateAction(value) : Enumerable.Empty<IChangeableString>();
        }
    }

    public class ExternalStringValidator<T> : IValidator<T>
    {
        protected Func<T, IEnumerable<string>> ValidateAction { get; }
        protected Predicate<T> WhenPredicate { get; }

        public ExternalStringValidator(Func<T, IEnumerable<string>> validateAction, OnErrorBehavior onErrorBehavior)
        {
            ValidateAction = validateAction ?? throw new ArgumentNullException(nameof(validateAction));
            OnErrorBehavior = onErrorBehavior;
        }

        public ExternalStringValidator(Func<T, IEnumerable<string>> validateAction, Predicate<T> whenClause, OnErrorBehavior onErrorBehavior)
        {
            ValidateAction = validateAction ?? throw new ArgumentNullException(nameof(validateAction));
            WhenPredicate = whenClause;
            OnErrorBehavior = onErrorBehavior;
        }

        public OnErrorBehavior OnErrorBehavior { get; }

        public virtual IChangeableString Validate(T value)
        {
            return MultiValidate(value)?.FirstOrDefault();
        }

        public IEnumerable<IChangeableString> MultiValidate(T value)
        {
            // Select is lazy, so each string is wrapped only as the sequence is enumerated;
            // through Validate, FirstOrDefault wraps just the first one.
            return WhenPredicate == null || WhenPredicate(value) ? ValidateAction(value).Select(v => ChangeableString.Create(v)) : Enumerable.Empty<IChangeableString>();
        }
    }
}
