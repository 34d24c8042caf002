/*
 * Creates a performance verification question view model from its question DTO. Release takes a
 * created view model back.
 */
using NorreRo.AWICC.Screens.PerformanceVerification.ViewModel;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;

namespace NorreRo.AWICC.Screens.PerformanceVerification
{
    public interface IPerformanceVerificationQuestionViewModelFactory
    {
        PerformanceVerificationQuestionViewModel CreatePerformanceVerificationQuestion(PerformanceVerificationQuestionDto questionDto);

        void Release(PerformanceVerificationQuestionViewModel point);
    }
}
