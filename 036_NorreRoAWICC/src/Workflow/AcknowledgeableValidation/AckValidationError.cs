namespace NorreRo.AWICC.Workflow.AcknowledgeableValidation;

using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

/// <summary>
/// A message of the certificate's initialization shown to the technician. Acknowledging it takes it
/// out of the workflow state's initialization errors; once none is left the initialization counts as
/// accepted.
/// </summary>
internal class AckValidationError : IAckValidationError
{
    public AckValidationError(ValidationError error, IWorkflowInitializationState state)
    {
        Error = error ?? throw new ArgumentNullException(nameof(error));
        State = state ?? throw new ArgumentNullException(nameof(state));
    }

    protected ValidationError Error { get; }

    protected IWorkflowInitializationState State { get; }

    public bool Acked { get; private set; }

    /// <summary>
    /// A filter that refuses the message leaves it in place.
    /// </summary>
    public virtual void Ack(Func<ValidationError, bool> filter = null)
    {
        if (Acked || (filter != null && !filter(Error))) return;
        Replace(null);
    }

    /// <summary>
    /// Takes the message out of the initialization errors, putting the replacement (if any) in its place.
    /// </summary>
    protected void Replace(ValidationError replacement)
    {
        var errors = (State.InitializationState.errors?.ToErrors() ?? Enumerable.Empty<ValidationError>())
            .Where(x => !Equals(x, Error));
        if (replacement != null) errors = errors.Concat(new[] { replacement });

        IReadOnlyCollection<ValidationError> remaining = errors.ToList();
        State.InitializationState = (
            ValidationStateBuilder.WithErrors(ValidationStateBuilder.Zero().Error, remaining),
            remaining.Count == 0);
        Acked = true;
    }
}
