using System;
using System.Collections.Generic;
using System.Threading;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects
{
    /// <summary>
    /// The load a static eccentricity test is weighed with and the MPE its readings are judged
    /// against, with the load and MPE it started from.
    /// </summary>
    public sealed class StaticEccentricityTestSetup : ValueObject
    {
        public AwiccTestLoad TestLoad { get; private set; }

        public AwiccTestLoad OriginalTestLoad { get; private set; }

        public decimal? Mpe { get; private set; }

        public decimal? OriginalMpe { get; private set; }

        private StaticEccentricityTestSetup() { }

        private StaticEccentricityTestSetup(AwiccTestLoad testLoad, decimal? mpe)
        {
            TestLoad = testLoad;
            OriginalTestLoad = AwiccTestLoad.Create(testLoad.Value, testLoad.WeightIds);
            Mpe = mpe;
            OriginalMpe = mpe;
        }

        /// <summary>
        /// Without a given load the test starts at a third of the largest capacity, rounded up;
        /// the suggested range runs from a third of that capacity to all of it. A given MPE is kept
        /// (it must be given for a custom tolerance or MID), else it is evaluated for the load.
        /// </summary>
        public static Result<StaticEccentricityTestSetup, IValidationState> Create(StaticTestId id, decimal? mpe,
            decimal? testLoad, WeightId[] weightIds, DeviceDescriptor deviceDescriptor, string awiccTolerance,
            bool legalVerification, bool legalCertification, IAwiccHighResolutionService highResolutionService,
            ITestLoadSeriesService testLoadSeriesService, IAwiccStaticToleranceService toleranceService, bool mid,
            IDeviceSettingsService deviceSettingsService)
        {
            if (id == null) throw new ArgumentNullException(nameof(id));
            if (deviceDescriptor == null) throw new ArgumentNullException(nameof(deviceDescriptor));
            if (highResolutionService == null) throw new ArgumentNullException(nameof(highResolutionService));

            var capacity = deviceDescriptor.Ranges.GetMaxCapacityRange().Capacity;
            var value = testLoad ?? Math.Ceiling(capacity / 3);
            var resolution = highResolutionService.GetResolution(value, id.ConveyorNumber, AwiccTestType.Static);
            // The minimum is passed as a limit (decimal?): a plain decimal there binds to the overload
            // that takes it as the rounded value.
            var load = AwiccTestLoad.Create(RangedNumeric.Create(value, (decimal?)(capacity / 3), capacity, resolution, resolution),
                weightIds ?? Array.Empty<WeightId>());
            load.RemoveTrailingZeroes();

            return Validate(load.Value, mpe, mid, false, awiccTolerance)
                .Map(() => new StaticEccentricityTestSetup(load, mpe))
                .Tap(setup =>
                {
                    if (mpe.HasValue) return;
                    setup.EvaluateMpe(toleranceService, deviceDescriptor.AutomaticWeighingClass.Name, awiccTolerance,
                        legalVerification, legalCertification, id.ConveyorNumber, deviceSettingsService);
                    setup.OriginalMpe = setup.Mpe;
                });
        }

        /// <summary>
        /// An MPE is not negative; with a custom tolerance, or MID when asked for, one must be
        /// given; a load outside its suggested range fails when that range is checked.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(RangedNumeric testLoad, decimal? mpe, bool mid,
            bool validateSuggestedRange, string awiccTolerance)
        {
            var custom = awiccTolerance == AwiccTolerance.CustomTolerance.Name;
            return ValidationStateBuilder.Pure()
                .AppendErrorIf(mpe < 0, StaticEccentricityErrors.CustomToleranceAttributeMissing())
                .AppendErrorIf(custom && mid && !mpe.HasValue, StaticEccentricityErrors.MpeRequired())
                .AppendErrorIf(validateSuggestedRange
                               && (testLoad.RoundedValue < testLoad.Minimum || testLoad.RoundedValue > testLoad.Maximum),
                    StaticEccentricityErrors.NotWithinSuggestedRange());
        }

        /// <summary>
        /// The MPE of the tolerance to apply at the load, with the e of the conveyor's range for it;
        /// left as it is when the tolerance needs no configuration check (a custom tolerance).
        /// </summary>
        public void EvaluateMpe(IAwiccStaticToleranceService toleranceService, string automaticWeighingClass,
            string awiccTolerance, bool legalVerification, bool legalCertification, int conveyorNumber,
            IDeviceSettingsService deviceSettingsService)
        {
            if (toleranceService == null) throw new ArgumentNullException(nameof(toleranceService));
            if (deviceSettingsService == null) throw new ArgumentNullException(nameof(deviceSettingsService));

            if (!toleranceService.ShouldCheckConfiguration(awiccTolerance, legalCertification, legalVerification))
                return;

            // The domain runs synchronously here; the settings call completes from stored data.
            var e = deviceSettingsService
                .GetConveyorEValueForWeight(conveyorNumber, TestLoad.Value.RoundedValue, CancellationToken.None)
                .GetAwaiter().GetResult();
            Mpe = toleranceService.RoundedMpeFromValue(toleranceService.GetTolerance(automaticWeighingClass,
                awiccTolerance, TestLoad.Value.RoundedValue, e, legalCertification, legalVerification));
        }

        /// <summary>
        /// Only a custom tolerance takes an MPE entered by hand.
        /// </summary>
        public Result<Unit, IValidationState> SetCustomMpeValue(decimal? mpe, AwiccTolerance awiccTolerance,
            IAwiccStaticToleranceService toleranceService)
        {
            if (toleranceService == null) throw new ArgumentNullException(nameof(toleranceService));

            if (awiccTolerance != AwiccTolerance.CustomTolerance)
                return ValidationStateBuilder.Zero().AppendError(StaticEccentricityErrors.CustomToleranceValueSetNotAllowed());

            Mpe = toleranceService.RoundedMpeFromValue(mpe);
            return ValidationStateBuilder.Pure();
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return TestLoad;
            yield return Mpe;
        }
    }
}
