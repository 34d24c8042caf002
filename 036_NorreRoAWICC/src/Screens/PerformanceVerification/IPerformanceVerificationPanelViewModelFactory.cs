/*
 * Converts in both directions. It builds a panel view model from a question-panel DTO and a
 * completion flag, and builds a DTO back from a panel view model.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;

namespace NorreRo.AWICC.Screens.PerformanceVerification
{
    public interface IPerformanceVerificationPanelViewModelFactory
    {
        IPerformanceVerificationPanelViewModel CreatePerformanceVerificationPanel(
            PerformanceVerificationQuestionPanelDto panelDto,
            bool isCompleted);

        PerformanceVerificationQuestionPanelDto CreateDto(IPerformanceVerificationPanelViewModel vm);
    }
}
