using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Enums;

namespace NorreRo.CommonUi.Titrators.Workflow.Restart
{
    public interface IRestartTestService
    {
        /// <summary>
        /// Returns whether the test was restarted.
        /// </summary>
        Task<bool> RestartTest(CancellationToken cancellationToken);

        /// <summary>
        /// Asks the user to confirm a restart for the given reason (which the user may change) and
        /// restarts the workflow with the reason confirmed; a declined restart is a failure.
        /// </summary>
        Task<Result<bool>> AskAndRestart(ValueChangeReason reason);
    }
}
