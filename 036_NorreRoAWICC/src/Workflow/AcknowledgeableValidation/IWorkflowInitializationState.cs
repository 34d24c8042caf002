/*
 * Workflow state that holds, as one settable tuple, the initialization validation state and
 * whether initialization fully succeeded.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Engine.Workflow;

namespace NorreRo.AWICC.Workflow.AcknowledgeableValidation
{
    internal interface IWorkflowInitializationState : ICertificateWorkflowState
    {
        (IValidationState errors, bool wasCompleteSuccess) InitializationState { get; set; }
    }
}
