/*
 * Exposes three WPF commands: send the configuration, fetch the results and restart the test.
 */
using System.Windows.Input;

namespace NorreRo.TCC.Lars
{
    public interface ILarsActionsProvider
    {
        ICommand SendConfigurationCommand { get; }
        ICommand GetResultsCommand { get; }
        ICommand RestartTestCommand { get; }
    }
}
