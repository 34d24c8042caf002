/*
 * Command contracts for asynchronous work, one with a typed parameter and one without, each
 * exposing an awaitable execution, a can-execute check and an in-progress flag.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace PRIRONOR.WPF.MVVM
{
    public interface IAsyncCommand<T> : ICommand
    {
        Task ExecuteAsync(T parameter);

        bool CanExecute(T parameter);

        bool IsExecuting { get; }
    }

    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();
        
        bool CanExecute();
        
        bool IsExecuting { get; }
    }
}
