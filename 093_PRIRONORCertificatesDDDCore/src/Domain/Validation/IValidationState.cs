/*
 * Errors are gathered in an internal list and handed out through ToErrors.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation
{
    public interface IValidationState
    {
        internal List<ValidationError> Errors { get; }

        ValidationErrorCollection ToErrors();
    }
}
