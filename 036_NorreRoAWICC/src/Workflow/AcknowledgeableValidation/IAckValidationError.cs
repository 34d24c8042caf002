/*
 * An acknowledgeable validation error: Acked reports its state, and Ack takes an optional
 * ValidationError filter that defaults to null.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.AWICC.Workflow.AcknowledgeableValidation
{
    public interface IAckValidationError
    {
        bool Acked { get; }

        void Ack(Func<ValidationError, bool> filter = null);
    }
}
