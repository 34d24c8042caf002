/*
 * A wizard screen model that can be abandoned. CanBeAbandoned is a ViewModelProperty flag, and
 * Abandon returns a bool from a cancellable async call.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.Engine.ViewModels.Wizard
{
    public interface IAbandonableWizardViewModel : IWizardViewModel
    {
        ViewModelProperty<bool> CanBeAbandoned { get; }
        Task<bool> Abandon(CancellationToken cancellationToken);
    }
}
