/*
 * Checks strings against a regular expression built once at construction, returning the configured
 * error when the value is null or does not match, and null otherwise. The pattern must be non-null
 * and non-empty, and a malformed pattern makes the Regex constructor throw ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace PRIRONOR.WPF.MVVM.Validators
{
    public class StringPatternValidator : IValidator<string>
    {
        public OnErrorBehavior OnErrorBehavior { get; }
        protected Predicate<string> WhenPredicate { get; }
        protected Regex PatternRegex { get; }

        private readonly IChangeableString _error;

        public StringPatternValidator(string pattern, IChangeableString error, OnErrorBehavior onErrorBehavior)
        {
            if (string.IsNullOrEmpty(pattern)) throw new ArgumentNullException(nameof(pattern), "Pattern cannot be null or empty");

            // RegexOptions.Compiled makes construction slower in exchange for faster repeated
            // IsMatch calls.
            PatternRegex = new Regex(pattern, RegexOptions.Compiled);
            _error = error;
            OnErrorBehavior = onErrorBehavior;
        }

        public StringPatternValidator(string pattern, Predicate<string> whenClause, IChangeableString error, OnErrorBehavior onErrorBehavior)
        {
            if (string.IsNullOrEmpty(pattern)) throw new ArgumentNullException(nameof(pattern), "Pattern cannot be null or empty");

            PatternRegex = new Regex(pattern, RegexOptions.Compiled);
            _error = error;
            OnErrorBehavior = onErrorBehavior;
            WhenPredicate = whenClause;
        }

        public virtual IChangeableString Validate(string value)
        {
            if (WhenPredicate == null || WhenPredicate(value))
            {
                // IsMatch succeeds when any substring matches, so pattern "[0-9]" accepts "a1b";
                // anchors such as ^ and $ make it test the whole value.
                return value == null || !PatternRegex.IsMatch(value) ? _error : null;
            }

            return null;
        }

        public IEnumerable<IChangeableString> MultiValidate(string value)
        {
            yield return Validate(value);
        }
    }
}
