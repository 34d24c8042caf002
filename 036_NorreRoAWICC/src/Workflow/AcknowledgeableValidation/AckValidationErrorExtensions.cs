/*
 * Extension methods that acknowledge each validation message and return those still not
 * acknowledged. One form acks with an optional filter on the ValidationError; the other acks
 * wizard messages only, through the wizard view model.
 */
namespace NorreRo.AWICC.Workflow.AcknowledgeableValidation;

using System;
using System.Collections.Generic;
using System.Linq;
using Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

internal static class AckValidationErrorExtensions
{
    public static IEnumerable<IAckValidationError> Acknowledge(
        this IEnumerable<IAckValidationError> messages,
        Func<ValidationError, bool>? filter = null)
    {
        foreach (var message in messages) message.Ack(filter);

        // The Where is lazy, so Acked is read when the caller enumerates, after every Ack call
        // above has run.
        return messages.Where(x => !x.Acked);
    }

    public static IEnumerable<IAckValidationError> Acknowledge(
        this IEnumerable<IAckValidationError> messages,
        IWizardViewModel vm)
    {
        // Messages that are not IAckWizardValidationError are not acked here, so they stay in the
        // result unless already acknowledged.
        foreach (var message in messages.OfType<IAckWizardValidationError>()) message.Ack(vm);

        return messages.Where(x => !x.Acked);
    }
}
