using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.CommonUi.Titrators.Workflow.Restart
{
    public interface IRestartTestService
    {
        /// <summary>
        /// Returns whether the test was restarted.
        /// </summary>
        Task<bool> RestartTest(CancellationToken cancellationToken);
    }
}
