/*
 * Configuration for actions tied to a result DTO: read-only and restart flags exposed as
 * view-model properties, plus cancellable callbacks after a result is fetched and after the
 * configuration is sent.
 */
using PRIRONOR.WPF.MVVM.ModelProperty;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.TCC.Lars
{
    public interface ILarsActionsConfig<TResultDto>
    {
        ViewModelProperty<bool> IsReadOnly { get; }
        ViewModelProperty<bool> CanBeRestarted { get; }
        Task OnTestResultFetchSuccess(TResultDto dto, CancellationToken cancellationToken);
        Task OnSentConfigSuccess(CancellationToken cancellationToken);
    }
}
