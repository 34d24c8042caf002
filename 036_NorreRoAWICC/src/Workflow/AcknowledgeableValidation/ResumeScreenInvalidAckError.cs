namespace NorreRo.AWICC.Workflow.AcknowledgeableValidation;

using System.Linq;
using Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

/// <summary>
/// The message that lists the screens found invalid while resuming. It is acknowledged screen by
/// screen: the page the technician reaches leaves the list, and the message goes once the list is empty.
/// </summary>
internal class ResumeScreenInvalidAckError : AckValidationError, IAckWizardValidationError
{
    public ResumeScreenInvalidAckError(ValidationError error, IWorkflowInitializationState state)
        : base(error, state)
    {
    }

    public void Ack(IWizardViewModel vm)
    {
        var screens = new[] { Error }.AsResumeInvalidScreens().ToArray();
        if (Acked || !screens.Any(x => ReferenceEquals(x.Item2, vm))) return;

        var remaining = screens.Where(x => !ReferenceEquals(x.Item2, vm)).ToArray();
        Replace(remaining.Length == 0 ? null : AcknowledgeableErrors.ResumeScreensInvalid(remaining));
    }
}
