/*
 * Drives wizard navigation from code, with each move returning a bool task. The GoingTo and GoneTo
 * events come with can-execute and executed arguments.
 */
using System.Threading.Tasks;

namespace NorreRo.Engine.Navigation.Automation
{
    public interface INavigationAutomation
    {
        event System.EventHandler<CanExecuteCommandEventArgs> GoingTo;
        event System.EventHandler<CommandExecutedEventArgs> GoneTo;
        Task<bool> MoveNext();
        Task<bool> MovePrev();
        Task<bool> Cancel();
        Task<bool> Finish();
        Task<bool> Suspend();
    }
}
