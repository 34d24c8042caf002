/*
 * Adds a cancellable Restart that takes a context of type T.
 */
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Engine.ViewModels.Wizard
{
    public interface IRestartableWizardViewModel<T> : IRestartableDefinedWizardViewModel
    {
        Task Restart(T context, CancellationToken cancellationToken);
    }
}
