/*
 * Adapts the shared AWICC test-load view model to the NAWI control instrument. Initialize converts
 * the unit text, gives the base class a NAWI set-test-load command and a selected-weight-sets
 * query, and applies the given load. It then sends the resulting load back through the request
 * courier. Rounding goes through a NAWI query, validation always succeeds, and each change to Load
 * recomputes its display format until the object is disposed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Screens.CommonElements.TestLoad;
using NorreRo.Common.Application;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.SetNAWITestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIRoundedTestLoadValue;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument.PreTest.ViewModel
{
	public class NAWITestLoadViewModel : AwiccTestLoadViewModel
	{
		private bool _disposed;
		private readonly INAWIIndicationService _indicationService;

		public NAWITestLoadViewModel(
			AwiccTestLoadValidationTranslations translations, 
			ILogger logger,
			INAWIIndicationService indicationService,
			ITestLoadLookupDialogService visualizationService, 
			IWeightSelectionService weightSelectionProvider, 
			IWeightUnitConversion weightUnitConversion, 
			ITestLoadLookupWorkspaceFactory lookupWorkspaceFactory, 
			IAnyEventSubscriptionManager eventSubscriptionManager, 
			IRequestCourier mediator, 
			IDataValidator<LoadCandidate> dataValidator, 
			IPrecisionProvider precisionProvider) : base(translations, logger, dataValidator, visualizationService,
			weightSelectionProvider, weightUnitConversion, lookupWorkspaceFactory, eventSubscriptionManager, precisionProvider, mediator)
		{
			_indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
		}

		public async Task Initialize(string uom, TestLoadDto testLoadDto, CancellationToken cancellationToken)
		{
			MassUnitOfMeasureConverter.Instance.TryConvertToEnum(uom, out var massUom);

			await Initialize(massUom, new SetNAWITestLoadCommand { TestLoad = new LoadCandidate { TestLoad = testLoadDto } },
				new GetSelectedWeightSetsQuery(), cancellationToken);

			// The load is applied with no change events, and the handler is attached only
			// afterwards, so this initial set does not run Load_AfterChange.
			SetTestLoad(testLoadDto, ValueChangeEvents.None, true);
			Load.AfterChange += Load_AfterChange;

			// Builds a fresh command from the TestLoad property as it stands after SetTestLoad,
			// copying only the load value and the used weights.
			await RequestCourier.Send(new SetNAWITestLoadCommand
			{
				TestLoad = new LoadCandidate
				{
					TestLoad = new TestLoadDto
					{
						TestLoad = TestLoad.TestLoad,
						UsedWeights = TestLoad.UsedWeights
					}
				}
			}, cancellationToken).ConfigureAwait(false);
		}

		public override Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
		{
			// Returns true for any input without inspecting the load.
			return Task.FromResult(true);
		}

		private void Load_AfterChange(object sender, AfterChangeEventArgs e)
		{
			// Sets the format to F followed by the position of the last non-zero fractional digit,
			// so a position of 2 gives F2; a null value is read as zero.
			Load.FormatString = $"F{Load.Value.GetValueOrDefault().GetLastSignificantNonZeroFractionalDigitPosition()}";
		}

		protected override async Task<Decimal?> GetRoundedLoad(Decimal? load, CancellationToken cancellationToken)
		{
			// On success the query's rounded value is returned; on failure Match yields the
			// default of the result type instead of throwing.
			return await RequestCourier.Send(new GetNAWIRoundedTestLoadValueQuery(load), cancellationToken)
				.Match(s => s, f => default).ConfigureAwait(false);
		}

		protected override void Dispose(bool disposing)
		{
			// The guard ensures the handler is unsubscribed at most once, while base.Dispose still
			// runs on every call.
			if (!_disposed)
			{
				if (disposing)
				{
					Load.AfterChange -= Load_AfterChange;
				}

				_disposed = true;
			}

			base.Dispose(disposing);
		}
	}
}
