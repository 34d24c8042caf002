/*
 * Three async operations that show article calibration, dynamic tests or static tests. They share
 * one parameter type and an optional cancellation token, which defaults to none.
 */
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.AWICC.Screens.Progress.Services
{
    public interface ISubWorkflowService
    {
        Task ShowArticleCalibration(ProgressSubWorkflowParameter testParam, CancellationToken cancellationToken = default);
        Task ShowDynamicTests(ProgressSubWorkflowParameter testParam, CancellationToken cancellationToken = default);
        Task ShowStaticTests(ProgressSubWorkflowParameter testParam, CancellationToken cancellationToken = default);
    }
}
