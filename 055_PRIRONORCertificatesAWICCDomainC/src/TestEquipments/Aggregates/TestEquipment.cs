using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Entities;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates
{
    /// <summary>
    /// The test equipment of a certificate: its weight sets and its additional equipment. The id
    /// is the device's id.
    /// </summary>
    public class TestEquipment : AggregateRoot<long>
    {
        private TestEquipment()
        {
        }

        public WeightSetsEquipment WeightSetsEquipment { get; private set; }

        public AdditionalEquipmentSet AdditionalEquipment { get; private set; }

        public static Result<TestEquipment, IValidationState> Create(TestEquipmentCandidate candidate) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Bind(_ => WeightSetsEquipment.Create(candidate.WeightSetsEquipment ?? new WeightSetsEquipmentCandidate()))
                .Combine(candidate.CommonEquipment is null
                        ? ValidationStateBuilder.Pure<AdditionalEquipmentSet>(null)
                        : AdditionalEquipmentSet.Create(candidate.CommonEquipment),
                    ValidationStateBuilder.Flatten)
                .Map(x => new TestEquipment
                {
                    Id = candidate.Id,
                    WeightSetsEquipment = x.Item1,
                    AdditionalEquipment = x.Item2,
                });

        /// <summary>
        /// Replaces the weight sets with the ones selected.
        /// </summary>
        public Result<Unit, IValidationState> SaveWeightSetsEquipment(WeightSetsEquipmentCandidate candidate) =>
            WeightSetsEquipment.Create(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Tap(equipment => WeightSetsEquipment = equipment)
                .Map(_ => Unit.Value);

        private const string NAWIPreTestUse = "NAWIPreTest";
        private const string PackageCalibrationUse = "PackageCalibration";

        /// <summary>The weight sets the NAWI control instrument's pre-test load is built from.</summary>
        public Result<Unit, IValidationState> SetUsedWeightSetsOnNAWI(IReadOnlyCollection<string> weightSetNumbers) =>
            WeightSetsEquipment.SetUsedWeightSets(NAWIPreTestUse, weightSetNumbers);

        /// <summary>The weight sets the package calibration's load is built from.</summary>
        public Result<Unit, IValidationState> SetUsedWeightSetsOnPackageCalibration(IReadOnlyCollection<string> weightSetNumbers) =>
            WeightSetsEquipment.SetUsedWeightSets(PackageCalibrationUse, weightSetNumbers);

        /// <summary>The weight sets the static test's load is built from.</summary>
        public Result<Unit, IValidationState> SetUsedWeightSetsOnStaticTests(IReadOnlyCollection<string> weightSetNumbers, StaticTestId staticTestId) =>
            WeightSetsEquipment.SetUsedWeightSets(staticTestId ?? throw new ArgumentNullException(nameof(staticTestId)), weightSetNumbers);

        /// <summary>
        /// Takes the reviewed list: new sets are added, sets no longer listed are dropped unless in
        /// use.
        /// </summary>
        public Result<Unit, IValidationState> SaveReviewedWeightSetsEquipment(WeightSetsEquipmentCandidate candidate) =>
            WeightSetsEquipment.UpdateFromList((candidate ?? throw new ArgumentNullException(nameof(candidate))).WeightSets);
    }
}
