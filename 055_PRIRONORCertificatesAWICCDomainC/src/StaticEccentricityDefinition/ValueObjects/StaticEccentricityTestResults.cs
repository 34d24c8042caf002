/*
 * Works out the outcome of a static eccentricity test from its indications: the largest deviation
 * from center, the range of error from load, the maintenance tolerance, the range result and the
 * overall result. All the calculations are delegated to the calculation service. Create builds an
 * empty instance and runs CalculateResults on it. CalculateResults can also be called again later
 * to refresh the same object.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using System.Linq;
using static CSharpFunctionalExtensions.ResultExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects
{
    public class StaticEccentricityTestResults : ValueObject
    {
        public decimal MaximumDeviation { get; protected set; }
        public decimal RangeOfErrorFromLoad { get; protected set; }
        public decimal? MpeMaintenance { get; protected set; }
        public TestResult RangeResult { get; protected set; }
        /// <summary>
        /// Reads Passed until CalculateResults sets it.
        /// </summary>
        public TestResult Result { get; protected set; } = TestResult.Passed;

        private StaticEccentricityTestResults()
        { }

        /// <summary>
        /// Errors thrown during the calculation, such as a null service, propagate as exceptions
        /// and do not become a failed result.
        /// </summary>
        public static Result<StaticEccentricityTestResults, IValidationState> Create(
            IReadOnlyCollection<StaticEccentricityIndication> indications,
            IStaticEccentricityCalculationService calculations,
            AwiccTolerance awiccTolerance,
            decimal? mpe) =>
            Pure()
                .Map(_ => new StaticEccentricityTestResults())
                .Tap(results => results.CalculateResults(indications, calculations, awiccTolerance, mpe));

        /// <summary>
        /// The order of steps matters: RangeResult reads MpeMaintenance and RangeOfErrorFromLoad,
        /// which must already be set, and Result combines each indication's result with
        /// RangeResult. A null indications collection throws when Select is called on it.
        /// </summary>
        public void CalculateResults(
            IReadOnlyCollection<StaticEccentricityIndication> indications,
            IStaticEccentricityCalculationService calculations,
            AwiccTolerance awiccTolerance,
            decimal? mpe)
        {
            if (calculations is null) throw new ArgumentNullException(nameof(calculations));

            MaximumDeviation = calculations.GetMaximumDeviation(indications.Select(d => d.DeviationFromCenter));
            RangeOfErrorFromLoad = calculations.GetRangeOfErrorFromLoad(indications.Select(d => d.ErrorFromLoad));
            MpeMaintenance = calculations.GetMaintenanceTolerance(awiccTolerance, mpe);
            RangeResult = calculations.GetRangeResult(MpeMaintenance, RangeOfErrorFromLoad);
            Result = calculations.GetResult(indications.Select(d => d.Result), RangeResult);
        }

        /// <summary>
        /// Every calculated field takes part, so recalculating with different indications can make
        /// the results unequal to a stored copy.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return MaximumDeviation;
            yield return RangeOfErrorFromLoad;
            yield return MpeMaintenance;
            yield return RangeResult;
            yield return Result;
        }
    }
}
