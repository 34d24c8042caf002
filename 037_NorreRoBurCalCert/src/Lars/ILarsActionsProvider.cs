/*
 * Exposes commands to send the configuration, get results and restart a test, plus a settable
 * LarsActionsState.
 */
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using System.Windows.Input;

namespace NorreRo.BurCalCert.Lars
{
    public interface ILarsActionsProvider
    {
        ICommand SendConfigurationCommand { get; }
        ICommand GetResultsCommand { get; }
        ICommand RestartTestCommand { get; }

        LarsActionsState State { get; set; }
    }
}
