/*
 * Adds an Ack overload that acknowledges against a wizard view model.
 */
using NorreRo.Engine.ViewModels.Wizard;

namespace NorreRo.AWICC.Workflow.AcknowledgeableValidation
{
    public interface IAckWizardValidationError : IAckValidationError
    {
        void Ack(IWizardViewModel vm);
    }
}
