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
        /// Asks the user to confirm the restart of the current test for the given reason (which the
        /// user may change); a declined restart is a failure. The caller restarts its own test.
        /// </summary>
        Task<Result<bool>> AskAndRestart(ValueChangeReason reason);
    }
}
