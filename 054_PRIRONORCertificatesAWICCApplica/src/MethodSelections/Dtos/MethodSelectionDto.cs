/*
 * Gathers the four sections of a method selection (services, tolerances, test methods and test
 * plan matrix) into one object whose base type ties it to a MethodSelectionState.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.State;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos
{
    public sealed class MethodSelectionDto : ValidatableStatefulObject<MethodSelectionState>
    {
        /// <summary>
        /// All four sections have public setters and stay null until assigned.
        /// </summary>
        public ServicesToPerformDto ServicesToPerform { get; set; }
        public TolerancesToApplyDto TolerancesToApply { get; set; }
        public TestMethodsDto TestMethods { get; set; }
        public TestPlanMatrixDto TestPlanMatrix { get; set; }
    }
}
