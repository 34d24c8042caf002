/*
 * Adapts the shared test load view model to AWICC. The Load field is not clipped to its bounds,
 * validated rounding results are applied to Load's value, step sizes and display format, and
 * Load's format can be aligned with the current test load's decimals. Subclasses supply the test
 * type.
 */
namespace NorreRo.AWICC.Screens.CommonElements.TestLoad
{
	using System;
	using CSharpFunctionalExtensions;
	using Castle.Core.Logging;
	using NorreRo.Common.Application;
	using NorreRo.CommonUi.Screens.TestLoadLookup;
	using NorreRo.CommonUi.ScreenElements.TestLoad.ViewModel;
	using PRIRONOR.Certificates.Shared.Domain.General;
	using NorreRo.CommonUi.ScreenElements.TestLoad;
	using PRIRONOR.Certificates.Common.Utils;
	using PRIRONOR.Certificates.DDD.Core;
	using PRIRONOR.Certificates.DDD.Core.Application.Base;
	using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
	using PRIRONOR.Certificates.Shared;
	using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
	using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets;
	using PRIRONOR.Certificates.Shared.Types;
	using PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetRoundedTestLoadValue;
	using PRIRONOR.WPF.MVVM;

	public class AwiccTestLoadViewModel : TestLoadViewModel<LoadCandidate>
	{
		#region Public Properties

		/// <summary>
		/// Null by default; a subclass overrides it to name the test type, and the value is sent
		/// with the rounding query in TestAwiccTestLoadViewModel.
		/// </summary>
		protected virtual String TestType => null;

		#endregion

		#region Constructors

		public AwiccTestLoadViewModel(AwiccTestLoadValidationTranslations translations, ILogger logger, IDataValidator<LoadCandidate> dataValidator,
		                              ITestLoadLookupDialogService visualizationService,
		                              IWeightSelectionService weightSelectionProvider,
		                              IWeightUnitConversion weightUnitConversion,
		                              ITestLoadLookupWorkspaceFactory lookupWorkspaceFactory,
		                              IAnyEventSubscriptionManager eventSubscriptionManager,
		                              IPrecisionProvider precisionProvider,
		                              IRequestCourier courier
		                             ) :
			base(
			     logger, dataValidator, visualizationService, weightSelectionProvider, weightUnitConversion, lookupWorkspaceFactory, eventSubscriptionManager, precisionProvider, courier,
			     translations
			    )
		{
			// All three clip flags are turned off, so entered values are not forced into Load's
			// range here.
			Load.ClipValueToMin = false;
			Load.ClipValueToMax = false;
			Load.ClipValueToMinMax = false;
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// The same result is registered both as the validated result and as the notified result,
		/// each keyed on RoundedValue. On success, Tap copies the step sizes (null becomes 0) and
		/// the format onto Load. A failure goes through untouched, and the same result is returned
		/// to the caller.
		/// </summary>
		internal Result<RangedNumeric, IValidationState> RegisterValidatedTestLoad(Result<RangedNumeric, IValidationState> result)
		{
			Load.RegisterValidatedResult(result, numeric => numeric.RoundedValue);
			Load.RegisterNotifiedResult(result, numeric => numeric.RoundedValue);

			return result.Tap(numeric =>
			                  {
				                  Load.Increment = numeric.IncrementDeltaStep ?? 0;
				                  Load.Decrement = numeric.DecrementDeltaStep ?? 0;
				                  Load.FormatString = numeric.Format;
			                  });
		}

		public void SynchronizeLoadFormatWithTestLoad()
		{
			// Builds a standard fixed-point format from the rounded test load, so if the last
			// significant non-zero fractional digit position is 2, Load uses "F2" and shows two
			// decimals.
			Load.FormatString = string.Format("F{0}", TestLoad.TestLoad.RoundedValue.GetLastSignificantNonZeroFractionalDigitPosition());
		}
		#endregion
	}
}
