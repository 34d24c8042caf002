/*
 * Builds the progress-summary view models. The repeatability summary comes from the certificate
 * stage, the mass unit and the workflow state. The accuracy summary comes from the stage, an
 * accuracy tests overview and the same workflow state.
 */
using NorreRo.EP.Screens.ProgressSummary.ViewModel.Accuracy;
using NorreRo.EP.Screens.ProgressSummary.ViewModel.Repeatability;
using NorreRo.EP.Workflow;

using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.Shared.Enums;

namespace NorreRo.EP.Screens.ProgressSummary.ViewModel
{
    public interface IProgressSummaryViewModelsResolver
    {
        RepeatabilityTestsSummaryViewModel CreateRepeatabilityModel(CertificateStage stage, PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure massUnit, EpWorkflowState workflowState);
        AccuracyTestSummaryViewModel CreateAccuracyModel(CertificateStage stage, AccuracyTestsOverview testsOverview, EpWorkflowState workflowState);
    }
}
