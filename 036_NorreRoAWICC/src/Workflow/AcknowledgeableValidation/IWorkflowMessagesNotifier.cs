/*
 * Shows messages in the master or the wizard area from a hub validable view model, and returns
 * acknowledgeable errors as a sequence.
 */
using System.Collections.Generic;
using NorreRo.Engine.ViewModels;

namespace NorreRo.AWICC.Workflow.AcknowledgeableValidation
{
    public interface IWorkflowMessagesNotifier
    {
        IEnumerable<IAckValidationError> ShowMessagesMaster(HubValidableModel notifierVm);

        IEnumerable<IAckValidationError> ShowMessagesWizard(HubValidableModel notifierVm);
    }
}
