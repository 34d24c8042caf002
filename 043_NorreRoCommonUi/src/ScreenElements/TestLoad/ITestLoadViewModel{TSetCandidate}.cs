using System.Threading.Tasks;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using NorreRo.Common.Application.TestLoad.Queries;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Application.Common.Events;

namespace NorreRo.CommonUi.ScreenElements.TestLoad
{
	/// <inheritdoc cref="NorreRo.CommonUi.ScreenElements.TestLoad.ITestLoadViewModelBase"/>
	/// <inheritdoc cref="MT.WPF.MVVM.IValidable{TValue}"/>
	public interface ITestLoadViewModel<TSetCandidate> : ITestLoadViewModelBase, IValidable<decimal?>, IChangeable<decimal?>, INotifiable
		where TSetCandidate : LoadCandidate, new()
	{
		Task Initialize<TLoadEvent>(TestPointId pointId,
		                            MassUnitOfMeasure uom,
		                            SetTestLoadCommand<TSetCandidate> setValueCommand,
		                            GetTestLoadQuery getValueQuery,
		                            GetSelectedWeightSetsQuery getWeighSetsQuery,
		                            System.Threading.CancellationToken cancellationToken)
			where TLoadEvent: PointLoadChangedEvent;
	}
}
