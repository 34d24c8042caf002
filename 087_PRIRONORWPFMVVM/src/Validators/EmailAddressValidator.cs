/*
 * Checks that a non-empty string is a well-formed email address, returning the configured error
 * object when it is not and null otherwise. An optional when-predicate decides whether the check
 * runs at all, and MultiValidate wraps the single result in a one-item sequence.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;

namespace PRIRONOR.WPF.MVVM.Validators
{
    public class EmailAddressValidator : IValidator<string>
    {
        private readonly IChangeableString _error;
        protected Predicate<string> WhenPredicate { get; }

        public EmailAddressValidator(IChangeableString error, OnErrorBehavior onErrorBehavior)
        {
            _error = error;
            OnErrorBehavior = onErrorBehavior;
        }

        public EmailAddressValidator(Predicate<string> whenClause, IChangeableString error, OnErrorBehavior onErrorBehavior)
        {
            _error = error;
            OnErrorBehavior = onErrorBehavior;
            WhenPredicate = whenClause;
        }

        public OnErrorBehavior OnErrorBehavior { get; }

        public IChangeableString Validate(string value)
        {
            // A null predicate means the check always runs; a null or empty value yields null
            // here, so only filled-in values can fail this validator.
            if (WhenPredicate == null || WhenPredicate(value)) return !string.IsNullOrEmpty(value) && !IsValidEmailAddress(value) ? _error : null;

            return null;
        }

        public IEnumerable<IChangeableString> MultiValidate(string value)
        {
            yield return Validate(value);
        }

        #region Helpers

        private bool IsValidEmailAddress(string value)
        {
            try
            {
                var addr = new MailAddress(value);
                return addr.Address == value;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        #endregion
    }
}
