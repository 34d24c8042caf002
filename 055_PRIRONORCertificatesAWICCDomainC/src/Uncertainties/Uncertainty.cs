using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.ReferenceMass.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Common.Models;
using CertificateDevice = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Entities.CertificateDevice;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties
{
    /// <summary>
    /// The certificate's uncertainties: the reference mass of each article (package calibration),
    /// and per stage the mean-error and in-use (weighing, reading) uncertainties of each article on
    /// each lane and conveyor and the uncertainties at calibration of the static tests.
    /// </summary>
    public sealed class Uncertainty : DomainAggregateRoot<Guid>
    {
        private Uncertainty()
        {
        }

        public IReadOnlyDictionary<string, UncertaintyReferenceMass> ReferenceMass { get; private set; } =
            new Dictionary<string, UncertaintyReferenceMass>();

        public IReadOnlyDictionary<CertificateStage, IReadOnlyCollection<UncertaintyMeanError>> MeanError { get; private set; } =
            new Dictionary<CertificateStage, IReadOnlyCollection<UncertaintyMeanError>>();

        public IReadOnlyDictionary<CertificateStage, IReadOnlyCollection<UncertaintyInUse>> InUseWeighing { get; private set; } =
            new Dictionary<CertificateStage, IReadOnlyCollection<UncertaintyInUse>>();

        public IReadOnlyDictionary<CertificateStage, IReadOnlyCollection<UncertaintyInUse>> InUseReading { get; private set; } =
            new Dictionary<CertificateStage, IReadOnlyCollection<UncertaintyInUse>>();

        public IReadOnlyDictionary<CertificateStage, IReadOnlyCollection<UncertaintyAtCalibration>> AtCalibration { get; private set; } =
            new Dictionary<CertificateStage, IReadOnlyCollection<UncertaintyAtCalibration>>();

        /// <summary>
        /// The in-use results that tell which articles are calculated: weighing and reading are
        /// calculated together, and the weighing one also needs the mean error.
        /// </summary>
        public IReadOnlyDictionary<CertificateStage, IReadOnlyCollection<UncertaintyInUse>> InUse => InUseWeighing;

        /// <summary>No uncertainty calculated yet.</summary>
        public static Uncertainty Create() => new() { Id = Guid.NewGuid() };

        /// <summary>
        /// An article's id changed: its reference mass and its mean-error and in-use results move to
        /// the new id (an existing reference mass under the new id is replaced).
        /// </summary>
        public Result<Unit, IValidationState> UpdateArticleId(string originalArticleId, string newArticleId)
        {
            if (newArticleId == null) throw new ArgumentNullException(nameof(newArticleId));
            if (originalArticleId == newArticleId)
                return ValidationStateBuilder.Pure();

            if (originalArticleId != null && ReferenceMass.TryGetValue(originalArticleId, out var referenceMass))
            {
                var masses = ReferenceMass.Where(x => x.Key != originalArticleId).ToDictionary(x => x.Key, x => x.Value);
                masses[newArticleId] = referenceMass;
                ReferenceMass = masses;
            }

            MeanError = Rename(MeanError, originalArticleId, x => x.ForArticle(newArticleId));
            InUseWeighing = Rename(InUseWeighing, originalArticleId, x => x.ForArticle(newArticleId));
            InUseReading = Rename(InUseReading, originalArticleId, x => x.ForArticle(newArticleId));
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// The uncertainty of an article's reference mass, weighed on the conveyor against reference weights of the
        /// given MPE sum (package calibration): the readings at the nominal weight are rounded to the conveyor's
        /// package calibration resolution there, those at zero load to the device's finest; the repeatability is
        /// the static repeatability test's. Stored under the article in place of an earlier one. The four
        /// indications give the reference mass itself, which the package calibration calculation works out.
        /// </summary>
        public Result<UncertaintyReferenceMass, IValidationState> CalculateReferenceMass(string articleId, decimal mpeSum,
            decimal standardDeviation, int indicationCount, int conveyorNumber, IEnumerable<decimal> indications,
            decimal nominalWeight, IDeviceSettingsService deviceSettings)
        {
            if (deviceSettings == null) throw new ArgumentNullException(nameof(deviceSettings));

            var atLoad = deviceSettings.GetResolution(conveyorNumber, nominalWeight, AwiccTestType.PackageCalibration).GetAwaiter().GetResult();
            var atZero = deviceSettings.GetDeviceFinestResolution(AwiccTestType.PackageCalibration, CancellationToken.None).GetAwaiter().GetResult();
            return SetReferenceMass(articleId, UncertaintyReferenceMass.Create(mpeSum, standardDeviation, indicationCount, atLoad, atZero));
        }

        /// <summary>
        /// As <see cref="CalculateReferenceMass"/>, weighed on the non-automatic control instrument: its resolution
        /// at the nominal weight and its finest, and the standard deviation of its pre-test, are in its unit and
        /// are converted to the checkweigher's, in which the MPE sum and the result are.
        /// </summary>
        public Result<UncertaintyReferenceMass, IValidationState> CalculateNAWIReferenceMass(string articleId, decimal mpeSum,
            decimal standardDeviation, int indicationCount, IEnumerable<decimal> indications, decimal nominalWeight,
            MassUnitOfMeasure awiUnitOfMeasure, MassUnitOfMeasure nawiUnitOfMeasure, INAWIIndicationService nawiIndicationService)
        {
            if (nawiUnitOfMeasure == null) throw new ArgumentNullException(nameof(nawiUnitOfMeasure));
            if (nawiIndicationService == null) throw new ArgumentNullException(nameof(nawiIndicationService));

            var finest = nawiIndicationService.GetFinestResolution(CancellationToken.None).GetAwaiter().GetResult();
            return nawiUnitOfMeasure.ConvertTo(awiUnitOfMeasure, nawiIndicationService.GetResolution(nominalWeight))
                .Bind(atLoad => nawiUnitOfMeasure.ConvertTo(awiUnitOfMeasure, finest)
                    .Bind(atZero => nawiUnitOfMeasure.ConvertTo(awiUnitOfMeasure, standardDeviation)
                        .Bind(deviation => SetReferenceMass(articleId,
                            UncertaintyReferenceMass.Create(mpeSum, deviation, indicationCount, atLoad, atZero)))));
        }

        private Result<UncertaintyReferenceMass, IValidationState> SetReferenceMass(string articleId, UncertaintyReferenceMass referenceMass)
        {
            if (articleId == null) throw new ArgumentNullException(nameof(articleId));
            ReferenceMass = new Dictionary<string, UncertaintyReferenceMass>(ReferenceMass.Where(x => x.Key != articleId))
            {
                [articleId] = referenceMass
            };
            return referenceMass;
        }

        /// <summary>
        /// Not calculated: how the contributions become variances is not known here, so each stage
        /// gets a failed result for the article and nothing is stored.
        /// </summary>
        public IReadOnlyCollection<Result<UncertaintyMeanError, IValidationState>> CalculateMeanError(Article article,
            CertificateStage[] stages, CertificateDevice device, UncertaintyReferenceMass referenceMass,
            DynamicRepeatabilityTest[] repeatability, DynamicReproducibilityTest[] reproducibility,
            DynamicEccentricityTest[] eccentricity, IAwiccHighResolutionService highResolution, IAwiccProjectSettings settings) =>
            NotCalculated<UncertaintyMeanError>(article, stages);

        /// <summary>
        /// Not calculated, as the mean error: each stage gets a failed result for the article and
        /// nothing is stored.
        /// </summary>
        public IReadOnlyCollection<Result<UncertaintyInUse, IValidationState>> CalculateInUse(Article article,
            CertificateStage[] stages, CertificateDevice device, DynamicReproducibilityTest[] reproducibility,
            DynamicRepeatabilityTest[] repeatability, DynamicEccentricityTest[] eccentricity) =>
            NotCalculated<UncertaintyInUse>(article, stages);

        private static IReadOnlyCollection<Result<T, IValidationState>> NotCalculated<T>(Article article, CertificateStage[] stages) =>
            stages.Select(s => ValidationStateBuilder.Zero<T>().AppendError(ValidationError.Create(typeof(T).Name,
                $"The uncertainty of article {article.Id} in stage {s.Name} cannot be calculated", "UncertaintyNotCalculable"))).ToList();

        /// <summary>
        /// The uncertainty at calibration of each load of the stages' static error-of-indication
        /// tests, with the eccentricity and repeatability tests of the same stage, lane and conveyor (a
        /// test without them fails); a stage whose loads all succeed has its results stored in place
        /// of the earlier ones.
        /// </summary>
        public Result<IReadOnlyCollection<UncertaintyAtCalibration>, IValidationState> CalculateAtCalibration(
            CertificateStage[] stages, CertificateDevice device, IReadOnlyCollection<SEOITest> errorOfIndication,
            IReadOnlyCollection<StaticEccentricityTest> eccentricity, IReadOnlyCollection<StaticRepeatabilityTest> repeatability,
            IReadOnlyCollection<WeightSet> weightSets, IReadOnlyDictionary<CertificateStage, bool> adjustmentsMade,
            IWeightConversionService weightConversion, IUncertaintyAtCalibrationFactory factory)
        {
            var atCalibration = AtCalibration.ToDictionary(x => x.Key, x => x.Value);
            var results = stages.Select(stage => ValidationStateBuilder.Aggregate(
                    (errorOfIndication ?? new List<SEOITest>()).Where(t => t.Id.Stage == stage).SelectMany(test =>
                    {
                        var id = test.Id;
                        var conveyor = device.Conveyors.First(c => c.Number == id.ConveyorNumber);
                        var ecc = eccentricity?.FirstOrDefault(e => SameLane(e.Id, id));
                        var rep = repeatability?.Where(r => SameLane(r.Id, id)).ToList();
                        if (ecc == null || rep == null || rep.Count == 0)
                            return new[] { ValidationStateBuilder.Zero<UncertaintyAtCalibration>().AppendError(GeneralErrors.ElementNotFound(
                                $"{stage.Name}, lane {id.LaneNumber}, conveyor {id.ConveyorNumber}",
                                ecc == null ? nameof(StaticEccentricityTest) : nameof(StaticRepeatabilityTest))) };
                        return test.Setup.TestLoadList.Select(load => TestLoad
                            .Create(id, load, test.Execution.Indications.Single(i => i.Position == load.Position),
                                weightSets ?? new List<WeightSet>(), weightConversion, device.UnitsOfMeasure.MassUnitOfMeasure)
                            .Bind(l => factory.Calculate(id.LaneNumber, conveyor, l, device, ecc, rep,
                                adjustmentsMade.TryGetValue(stage, out var adjusted) && adjusted)));
                    }))
                    .Tap(x => atCalibration[stage] = x.ToList()))
                .ToList();
            AtCalibration = atCalibration;
            return ValidationStateBuilder.Aggregate(results)
                .Map(x => (IReadOnlyCollection<UncertaintyAtCalibration>)x.SelectMany(y => y).ToList());
        }

        private static bool SameLane(StaticTestId test, StaticTestId other) =>
            test.Stage == other.Stage && test.LaneNumber == other.LaneNumber && test.ConveyorNumber == other.ConveyorNumber;

        private static IReadOnlyDictionary<CertificateStage, IReadOnlyCollection<T>> Rename<T>(
            IReadOnlyDictionary<CertificateStage, IReadOnlyCollection<T>> results, string articleId, Func<T, T> rename)
            where T : Common.UncertaintyArticle =>
            results.ToDictionary(
                x => x.Key,
                x => (IReadOnlyCollection<T>)x.Value.Select(u => u.TestedArticle?.Id == articleId ? rename(u) : u).ToList());
    }
}
