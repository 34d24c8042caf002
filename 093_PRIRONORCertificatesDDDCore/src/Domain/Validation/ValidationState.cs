/*
 * Internal mutable accumulator behind IValidationState: code in the assembly adds to the list
 * exposed through the interface, then ToErrors copies it into a collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation
{
    internal sealed class ValidationState : IValidationState
    {
        private readonly List<ValidationError> _errors;

        /// <summary>
        /// Each read creates a fresh, empty state.
        /// </summary>
        internal static IValidationState New => new ValidationState();

        private ValidationState()
        {
            _errors = new List<ValidationError>();
        }

        List<ValidationError> IValidationState.Errors => _errors;

        /// <summary>
        /// Unlike ToErrors, this view reflects errors added later.
        /// </summary>
        public ReadOnlyCollection<ValidationError> Return()
        {
            return _errors.AsReadOnly();
        }

        public ValidationErrorCollection ToErrors()
        {
            return new ValidationErrorCollection(_errors);
        }
    }
}
