using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using DeviceDescriptor = PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects.DeviceDescriptor;
using Range = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects.Range;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects
{
    /// <summary>
    /// The load a static repeatability test is weighed with, the load it started from and the
    /// maximum permissible error each reading is judged against (none: every reading passes).
    /// </summary>
    public sealed class StaticRepeatabilityTestSetup : ValueObject
    {
        public AwiccTestLoad TestLoad { get; private set; }

        public AwiccTestLoad OriginalTestLoad { get; private set; }

        public decimal? Mpe { get; private set; }

        private StaticRepeatabilityTestSetup() { }

        private StaticRepeatabilityTestSetup(AwiccTestLoad testLoad, decimal? mpe)
        {
            TestLoad = testLoad;
            OriginalTestLoad = AwiccTestLoad.Create(testLoad.Value, testLoad.WeightIds);
            Mpe = mpe;
        }

        /// <summary>
        /// A candidate without a load gives an empty load of zero (the load is set later); a given
        /// load gets the suggested range of the F series up to the capacity of the tested range.
        /// A candidate MPE (copied from the AsFound test) is kept, else the MPE is evaluated.
        /// </summary>
        public static async Task<Result<StaticRepeatabilityTestSetup, IValidationState>> Create(
            StaticRepeatabilityTestSetupCandidate candidate, Range range, int conveyorNumber,
            DeviceDescriptor deviceDescriptor, MethodDescriptor methodDescriptor,
            IAwiccHighResolutionService highResolutionService, IAwiccStaticToleranceService toleranceService,
            ITestLoadSeriesService testLoadSeriesService)
        {
            if (range == null) throw new ArgumentNullException(nameof(range));
            if (highResolutionService == null) throw new ArgumentNullException(nameof(highResolutionService));
            if (testLoadSeriesService == null) throw new ArgumentNullException(nameof(testLoadSeriesService));

            var load = candidate?.TestLoad?.TestLoad;
            if (load?.TestLoad == null)
                return new StaticRepeatabilityTestSetup(
                    AwiccTestLoad.Create(RangedNumeric.Create(0m, null, range.Capacity, null, null, true)), candidate?.Mpe);

            var value = load.TestLoad.RoundedValue;
            var (_, minimum, maximum) = await testLoadSeriesService
                .GetSuggestedTestLoadRange(value, range.Capacity, TestLoadSeriesTypes.F, deviceDescriptor.MassUnitOfMeasure)
                .ConfigureAwait(false);
            var resolution = highResolutionService.GetResolution(value, conveyorNumber, AwiccTestType.Static);
            var testLoad = AwiccTestLoad.Create(
                RangedNumeric.Create(value, (decimal?)minimum, maximum, resolution, resolution), load.UsedWeights);

            var setup = new StaticRepeatabilityTestSetup(testLoad, candidate.Mpe);
            if (!candidate.Mpe.HasValue)
                setup.EvaluateMpe(range, deviceDescriptor.AutomaticWeighingClass, methodDescriptor.Tolerance,
                    methodDescriptor.Services.LegalCertification, methodDescriptor.Services.LegalVerification, toleranceService);
            return setup;
        }

        /// <summary>
        /// Replaces the load with a validated candidate (above zero, not above the range's capacity);
        /// a default load also becomes the load a restart returns to.
        /// </summary>
        internal Result<Unit, IValidationState> SetTestLoad(AwiccTestLoadCandidate candidate, decimal resolution,
            decimal maxCapacity, ISpecificationFactory specifications)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            var previous = TestLoad.Value;
            return AwiccTestLoad.Validate(candidate, specifications, resolution, maxCapacity, false)
                .Tap(() =>
                {
                    var value = candidate.TestLoad.TestLoad.RoundedValue;
                    TestLoad = AwiccTestLoad.Create(
                        RangedNumeric.Create(value, previous.Minimum, previous.Maximum, resolution, resolution),
                        candidate.TestLoad.UsedWeights);
                    if (candidate.IsDefault || OriginalTestLoad.Value.IsEmpty)
                        OriginalTestLoad = AwiccTestLoad.Create(TestLoad.Value, TestLoad.WeightIds);
                });
        }

        /// <summary>
        /// The MPE of the tolerance to apply at the test load, with the e of the tested range; it is
        /// left as it is when the tolerance needs no configuration check (a custom tolerance).
        /// </summary>
        internal void EvaluateMpe(Range range, AutomaticWeighingClass automaticWeighingClass, AwiccTolerance tolerance,
            bool legalCertification, bool legalVerification, IAwiccStaticToleranceService toleranceService)
        {
            if (toleranceService == null) throw new ArgumentNullException(nameof(toleranceService));

            if (!toleranceService.ShouldCheckConfiguration(tolerance.Name, legalCertification, legalVerification))
                return;

            var value = toleranceService.GetTolerance(automaticWeighingClass.Name, tolerance.Name,
                TestLoad.Value.RoundedValue, range.E, legalCertification, legalVerification);
            Mpe = toleranceService.RoundedMpeFromValue(value);
        }

        internal void SetMpe(decimal? mpe) => Mpe = mpe;

        /// <summary>
        /// Takes over the load and the MPE of another test (the AsLeft test from its AsFound one).
        /// </summary>
        internal void CopyFrom(StaticRepeatabilityTestSetup other)
        {
            TestLoad = AwiccTestLoad.Create(other.TestLoad.Value, other.TestLoad.WeightIds);
            OriginalTestLoad = AwiccTestLoad.Create(other.OriginalTestLoad.Value, other.OriginalTestLoad.WeightIds);
            Mpe = other.Mpe;
        }

        /// <summary>
        /// The load a restart goes back to.
        /// </summary>
        internal void ResetTestLoad() =>
            TestLoad = AwiccTestLoad.Create(OriginalTestLoad.Value, OriginalTestLoad.WeightIds);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return TestLoad;
            yield return Mpe;
        }
    }
}
