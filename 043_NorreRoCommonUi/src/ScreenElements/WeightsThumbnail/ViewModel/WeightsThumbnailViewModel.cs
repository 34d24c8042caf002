/*
 * Holds the weight-set items shown in a thumbnail. SetWeights turns weight ids into items through
 * a courier query and replaces TestLoadWeights, whose setter notifies bindings. Save has nothing
 * to persist and always reports success.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Commands;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.CommonUi.ScreenElements.WeightsThumbnail.ViewModel
{
	public class WeightsThumbnailViewModel : HubValidableModel, IScreenElement
	{
		private readonly IRequestCourier _courier;

		private ReadOnlyCollection<WeightSetItemDto> _testLoadWeights;

		/// <summary>
		/// The setter raises the change notification, so a bound view refreshes when the whole
		/// collection is replaced. Items are never changed in place here.
		/// </summary>
		public ReadOnlyCollection<WeightSetItemDto> TestLoadWeights
		{
			get { return _testLoadWeights; }
			set
			{
				_testLoadWeights = value;
				RaisePropertyChanged("TestLoadWeights");
			}
		}

		public WeightsThumbnailViewModel(ILogger logger, IRequestCourier courier)
			: base(logger)
		{
			_courier = courier;
		}

		public void SetWeights(IEnumerable<WeightId> weights)
		{
			// An array is reused as is; any other sequence is materialized once. Null input gives
			// an empty list instead of a query.
			var weightsEnumerable = weights as WeightId[] ?? weights?.ToArray();
			if (weightsEnumerable == null)
			{
				TestLoadWeights = new ReadOnlyCollection<WeightSetItemDto>(new List<WeightSetItemDto>());
				return;
			}

			// Blocks on the query synchronously. On failure the error is registered and
			// TestLoadWeights keeps its previous value. An empty id array is still sent.
			_courier.Send(new GetWeightsQuery{WeightIds = weightsEnumerable})
				.GetAwaiter().GetResult()
				.TapError(RegisterNotifiedResult)
				.Tap(w => TestLoadWeights = new ReadOnlyCollection<WeightSetItemDto>(w));
		}

		public Task<bool> Save(CancellationToken cancellationToken)
		{
			return Task.FromResult(true);
		}
	}
}
