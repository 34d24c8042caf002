/*
 * Models one group of burette calibration measurements, identified by calibration type and weight
 * category, together with its processing state and optional calculations. The weight category
 * fixes how many numbered measurement slots the group holds, and CreateMeasurements always fills
 * every slot, using an empty value where no candidate is given. Create starts the group in
 * NotReadyForSendConfig with empty slots. SetMeasurements is accepted only in ReadyForGetResults,
 * and calculations are produced only once every slot has a value. Reset returns the group to its
 * starting state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using MediatR;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities
{
    [DebuggerDisplay("({Type},{WeightAt}) State: {State}, Measurements: {Measurements.Count}")]
    public class BuretteMeasurementsGroup : BurCalCertEntity<BuretteMeasurementsGroupId>
    {
        /// <summary>
        /// States in which processing is still under way; Succeeded and Failed are checked
        /// separately by IsSucceeded and IsFailed.
        /// </summary>
        private static readonly LarsActionsState[] IncompleteStates =
        {
            LarsActionsState.NotReadyForSendConfig,
            LarsActionsState.ReadyForSendConfig,
            LarsActionsState.ReadyForGetResults
        };

        /// <summary>
        /// Has no parameters and sets nothing, so code outside the class gets instances only
        /// through Create.
        /// </summary>
        private BuretteMeasurementsGroup() { }

        /// <summary>
        /// Измерения.
        /// </summary>
        public IReadOnlyCollection<BuretteMeasurement> Measurements { get; private set; }

        /// <summary>
        /// Вычисления.
        /// </summary>
        public Maybe<BuretteMeasurementsGroupCalculations> Calculations { get; private set; }

        /// <summary>
        /// Состояние.
        /// </summary>
        public LarsActionsState State { get; private set; }

        /// <summary>
        /// Тип.
        /// </summary>
        public BuretteCalibrationType Type => Id.Type;

        /// <summary>
        /// За какую навеску.
        /// </summary>
        public BuretteCalibrationCategory WeightAt => Id.WeightAt;

        /// <summary>
        /// Можно ли перезапустить расчет.
        /// </summary>
        public bool CanBeRestarted { get; private set; }

        /// <summary>
        /// Успешна ли вся работа с ЛАРС для данной группы.
        /// </summary>
        public bool IsSucceeded => State == LarsActionsState.Succeeded;

        /// <summary>
        /// Провальна ли вся работа с ЛАРС для данной группы.
        /// </summary>
        public bool IsFailed => State == LarsActionsState.Failed;

        /// <summary>
        /// Неполная ли вся работа с ЛАРС для данной группы.
        /// </summary>
        public bool IsIncomplete => IncompleteStates.Contains(State);

        internal static Result<BuretteMeasurementsGroup, IValidationState> Create(BuretteMeasurementsGroupCandidate candidate)
        {
            candidate.ThrowIfNull(nameof(candidate));

            // Builds the id first, because the number of empty slots depends on the weight
            // category carried by the id; Flatten merges the id and the slot collection into the
            // pair that Map receives.
            return BuretteMeasurementsGroupId.Create(candidate.IdCandidate)
                .Combine(
                    id => CreateMeasurements(id, Array.Empty<BuretteMeasurementCandidate>()),
                    Flatten)
                .Map((id, measurements) => new BuretteMeasurementsGroup
                    {
                        Id = id,
                        Measurements = measurements,
                        State = LarsActionsState.NotReadyForSendConfig
                    });
        }

        internal Result<Unit, IValidationState> SetMeasurements(SetBuretteMeasurementsCandidate candidate)
        {
            candidate.ThrowIfNull(nameof(candidate));

            var totalMeasurementsCount = GetMeasurementsCountByCategory(Id.WeightAt);

            // Validation errors for a null measurement list or a wrong state are gathered first,
            // and the chain stops before any slots are built if either is present.
            return Pure()
                .AppendErrors(candidate.Measurements.AutoRequireArgument().NotNull().Errors)
                .AppendErrorIf(
                    State != LarsActionsState.ReadyForGetResults,
                    BuretteCalibrationErrors.CannotSetMeasurementsWithInvalidState(Id, State))
                .Bind(_ => CreateMeasurements(Id, candidate.Measurements))
                .Check(measurements => TryCreateCalculations(measurements).Tap(calculations =>
                {
                    Measurements = measurements.ToReadOnlyCollection();
                    Calculations = calculations;
                }))
                .AsUnit();
        }

        /// <summary>
        /// Performs no transition check, so callers decide which states may follow each other.
        /// </summary>
        internal Result<Unit, IValidationState> ChangeState(LarsActionsState state)
        {
            State = state;

            return Pure();
        }

        internal Result<Unit, IValidationState> ChangeCanBeRestarted(bool canBeRestarted)
        {
            CanBeRestarted = canBeRestarted;

            return Pure();
        }

        internal Result<Unit, IValidationState> Reset()
        {
            // The state is changed first and stays changed even if a later step fails.
            return ChangeState(LarsActionsState.NotReadyForSendConfig)
                .Bind(_ => CreateMeasurements(Id, Array.Empty<BuretteMeasurementCandidate>()))
                .Check(_ => ChangeCanBeRestarted(false))
                .Tap(emptyMeasurements =>
                {
                    // Replaces the slots with fresh empty ones and drops the calculations, so a
                    // reset group no longer counts as complete.
                    Measurements = emptyMeasurements;
                    Calculations = Maybe<BuretteMeasurementsGroupCalculations>.None;
                })
                .AsUnit();
        }

        private static Result<IReadOnlyCollection<BuretteMeasurement>, IValidationState> CreateMeasurements(
            BuretteMeasurementsGroupId groupId,
            IReadOnlyCollection<BuretteMeasurementCandidate> candidates)
        {
            var totalMeasurementsCount = GetMeasurementsCountByCategory(groupId.WeightAt);
            // Slot indexes are 1-based. For example, WeightAt50 gives indexes 1 to 6; if
            // candidates are given only for 1 and 3, slots 2, 4, 5 and 6 are created with a null
            // value, and any candidate with an index outside 1 to 6 is ignored.
            var measurementResults = Enumerable.Range(1, totalMeasurementsCount)
                .Select(index =>
                {
                    // SingleOrDefault throws InvalidOperationException if two candidates share the
                    // same index.
                    var candidate = candidates.SingleOrDefault(c => c.Index == index) ??
                                    new BuretteMeasurementCandidate(index, null);
                    return BuretteMeasurement.Create(groupId, candidate);
                });

            // Combines the per-slot results into one result holding the slots in index order.
            return measurementResults.Aggregate().Map(collection => collection.AsReadOnlyCollection());
        }

        private Result<Maybe<BuretteMeasurementsGroupCalculations>, IValidationState> TryCreateCalculations(
            IReadOnlyCollection<BuretteMeasurement> measurements)
        {
            // Calculations require exactly the expected number of measurements and a value in
            // each. A partial set, such as 9 of 10 values for WeightAt10, yields None without an
            // error.
            if (GetMeasurementsCountByCategory(WeightAt) != measurements.Count || measurements.Any(m => !m.HasValue))
            {
                return Maybe<BuretteMeasurementsGroupCalculations>.None;
            }

            // A failure from BuretteMeasurementsGroupCalculations.Create is passed on as a
            // failure, and a success is wrapped as a present Maybe.
            return BuretteMeasurementsGroupCalculations.Create(Id, measurements).AsMaybe();
        }

        /// <summary>
        /// Получить количество измерений в категории.
        /// </summary>
        /// <param name="category">Категория.</param>
        /// <returns>Количество измерений в категории.</returns>
        public static int GetMeasurementsCountByCategory(BuretteCalibrationCategory category)
        {
            // Maps each weight category to its fixed measurement count: 10 for WeightAt10, 6 for
            // WeightAt50 and 5 for WeightAt100.
            switch (category)
            {
                case BuretteCalibrationCategory.WeightAt10:
                    return 10;
                case BuretteCalibrationCategory.WeightAt50:
                    return 6;
                case BuretteCalibrationCategory.WeightAt100:
                    return 5;
                
                // Any other category value, including one cast from an undefined number, throws an
                // ArgumentException instead of returning a count.
                default:
                    throw new ArgumentException($"Invalid category: {category}");
            }
        }
    }
}
