/*
 * Models one conveyor test reading whose RangedNumeric value takes its range and resolution from
 * an IAWIIndicationService. Create checks a candidate, builds its id, derives the resolution from
 * the reading and sets the range-switch flags. SetValue and ConfirmValue check a new reading and
 * rebuild the value, ConfirmValue also copying it into InitialValue and marking it confirmed, so
 * RevertValue returns to the reading last copied there. SetNextRange and SetPreviousRange move the
 * value to a neighbouring range and pin it there, after which the resolution no longer follows the
 * reading.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities
{
    /// <summary>
    /// Value, InitialValue, Confirmed, Timestamp, TestType and the range flags belong to
    /// AwiccBaseIndication; no constructor here is public and Create is protected, so only this
    /// class and derived ones build instances.
    /// </summary>
    public class AwiccTestIndication : AwiccBaseIndication
    {
      protected AwiccTestIndication() {}
      protected AwiccTestIndication(AwiccBaseIndication indication) : base(indication) { }
      private AwiccTestIndication(RangedNumeric value, IndicationId indicationId, int position, AwiccTestType testType)
        : base(value, indicationId, position, testType) { }

      /// <summary>
      /// Steps run in order and stop at the first failure: value checks, then IndicationId.Create,
      /// then building the value, then setting the range flags, which runs only on success. A null
      /// candidate throws at once instead of failing the result.
      /// </summary>
      protected static Result<AwiccTestIndication, IValidationState> Create(
        TestIndicationCandidate candidate,
        int conveyorNumber,
        IAWIIndicationService indicationService,
        AwiccTestType awiccTestType,
        bool acceptNegativeValue = false) =>
      Validate(candidate ?? throw new ArgumentNullException(nameof(candidate)), conveyorNumber, indicationService, acceptNegativeValue)
        .Bind(_ => IndicationId.Create(candidate.Position, candidate.Id))
        .Map(indicationId =>
       {
         var resolution = indicationService.GetCurrentResolution(conveyorNumber, candidate.Value, awiccTestType);
         // A null range id leaves the range free to follow the reading: SetValue and ConfirmValue
         // recompute the resolution only while it stays null, and in this class only SetNextRange
         // and SetPreviousRange set it.
         var numeric = CreateRangedNumeric(candidate.Value, null, resolution);

         return new AwiccTestIndication(numeric, indicationId, candidate.Position, awiccTestType);
       })
        .Tap(c => c.SetCanSwitchRange(conveyorNumber, indicationService));

        /// <summary>
        /// The general value checks; a refused value also reports the maximum capacity alert with its
        /// errors. The alert alone (a warning, shown where the reading is set) refuses nothing.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(
                      TestIndicationCandidate candidate,
                      int conveyorNumber,
                      IAWIIndicationService indicationService,
                      bool acceptNegativeValue = false) =>
                  ValidationStateBuilder.Pure(indicationService ?? throw new ArgumentNullException(nameof(indicationService)))
                  .Check(_ => Validate(candidate, acceptNegativeValue).MapError(state =>
                              state.WithErrors(AlertMaxDeviceCapacityExceeded(candidate.Value, candidate.Id, indicationService.GetMaxCapacity(conveyorNumber)))))
                  .AsUnit();

        /// <summary>
        /// Requires a USB-sourced reading to be a whole multiple of its resolution, always looked
        /// up for the Dynamic test type; other sources and a zero resolution pass unchecked, and
        /// null arguments throw first.
        /// </summary>
        public static Result<Unit, IValidationState> ValidateResolution(bool isUSBSource, TestIndicationCandidate candidate,
                                                   int conveyorNumber,
                                                   IAWIIndicationService indicationService)
        {
            if (candidate == null) { throw new ArgumentNullException(nameof(candidate)); }
            if (indicationService == null) { throw new ArgumentNullException(nameof(indicationService)); }

            if(!isUSBSource)
            {
                return ValidationStateBuilder.Pure();
            }

            decimal resolution = indicationService.GetCurrentResolution(conveyorNumber, candidate.Value, AwiccTestType.Dynamic);

            // Returning here keeps the division below from dividing by zero.
            if (resolution == 0)
            {
                return ValidationStateBuilder.Pure();
            }

            // Example: 12.35 / 0.05 gives 247 and passes; 12.37 / 0.05 gives 247.4, whose fraction
            // part is not zero, so the reading is refused.
            decimal moduli = candidate.Value / resolution;

            if (NumberExtensions.GetFractionPart(moduli) != 0)
            {
                // The error is rebuilt on an empty state so that each of its errors carries the
                // candidate's Id as an attribute.
                return ValidationStateBuilder.Pure()
                        .AppendError(GeneralErrors.IndicationUSBResolutionError(nameof(Value)))
                        .MapError(state => ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Zero(), state.ToErrors().WithIdAttribute(candidate.Id)).Error);
            }
            else
            {
                return ValidationStateBuilder.Pure();
            }
        }

        /// <summary>
        /// Changes the reading without confirming it, leaving InitialValue, Confirmed and Timestamp
        /// as they were; a value refused by ValidateValue leaves the indication untouched, since
        /// the second Check runs only after the first succeeds.
        /// </summary>
        internal Result<Unit, IValidationState> SetValue(decimal value,
                                                             int conveyorNumber,
                                                             IAWIIndicationService indicationService,
                                                             bool acceptNegativeValue = false) =>
             ValidationStateBuilder.Pure().Check(c => ValidateValue(value, Id.Id, acceptNegativeValue))
                            .Check(d =>
                            {
                                if (Value.RangeId == null)
                                {
                                    var resolution = indicationService.GetCurrentResolution(conveyorNumber, value, TestType);
                                    int newPrecision = NumberExtensions.GetLastSignificantFractionalDigitPosition(resolution);
                                    // Only a change of step rebuilds with the new resolution and
                                    // refreshes the range flags: with a current step of 0.01, a
                                    // reading whose resolution is 0.02 takes this path, while one
                                    // that keeps 0.01 falls through.
                                    if (resolution != Value.IncrementDeltaStep)
                                        return ValidationStateBuilder.Pure()
                                       .Tap(() => Value = CreateRangedNumeric(value, Value.RangeId?.Value, resolution))
                                       .Tap(c => SetCanSwitchRange(conveyorNumber, indicationService))
                                       .AsUnit();
                                }

                                // Reached for a pinned range or an unchanged step: the reading is
                                // rebuilt with the current step, or 0 when there is none, and the
                                // range flags are not refreshed.
                                return ValidationStateBuilder.Pure()
                               .Tap(() => Value = CreateRangedNumeric(value, Value.RangeId?.Value, Value.IncrementDeltaStep.GetValueOrDefault()))
                               .AsUnit();
                            });

        /// <summary>
        /// Like SetValue, but the result also becomes InitialValue and the reading is marked
        /// confirmed with the current local time; a refused value changes nothing.
        /// </summary>
        public virtual Result<Unit, IValidationState> ConfirmValue(decimal value,
                                                     int conveyorNumber,
                                                             IAWIIndicationService indicationService,
                                                     bool acceptNegativeValue = false) =>
         ValidationStateBuilder.Pure().Check(c => ValidateValue(value, Id.Id, acceptNegativeValue))
                        .Check(d =>
                        {
                            // The snapshot is taken before the update, then overwritten with the
                            // confirmed value.
                            InitialValue = Value;
                            if (Value.RangeId == null)
                            {
                                var resolution = indicationService.GetCurrentResolution(conveyorNumber, value, TestType);
                                int newPrecision = NumberExtensions.GetLastSignificantFractionalDigitPosition(resolution);
                                // Unlike SetValue, this compares the digit position derived from
                                // the resolution with the current precision, not the step itself;
                                // when they match, the reading keeps its current step and the
                                // range flags are not refreshed.
                                if (newPrecision != Value.Precision)
                                    return ValidationStateBuilder.Pure()
                                   .Tap(() => InitialValue = Value = CreateRangedNumeric(value, Value.RangeId?.Value, resolution))
                                   .Tap(c => SetCanSwitchRange(conveyorNumber, indicationService))
                                   .AsUnit();
                            }

                            return ValidationStateBuilder.Pure()
                           .Tap(() =>
                           {
                               // Both fields get the same instance, so a later RevertValue returns
                               // to this confirmed reading.
                               InitialValue = Value = CreateRangedNumeric(value, Value.RangeId?.Value, Value.IncrementDeltaStep.GetValueOrDefault());
                           })
                           .AsUnit();
                        })
                        .Tap(c =>
                        {
                            Confirmed = true;
                            Timestamp = DateTimeOffset.Now;
                        });
        /// <summary>
        /// When the service reports no usable next range, nothing changes and the result still
        /// succeeds; otherwise the value moves to the next range with that range's resolution. A
        /// null service throws before the service is asked.
        /// </summary>
        public Result<Unit, IValidationState> SetNextRange(int conveyorNumber, IAWIIndicationService indicationService) =>
                ValidationStateBuilder.Pure(indicationService ?? throw new ArgumentNullException(nameof(indicationService)))
                .TapIf(indicationService.CanUseNextRange(conveyorNumber, Value.RoundedValue, Value.RangeId?.Value), c =>
                {
                    var rangeNumber = Value.RangeId?.Value ?? indicationService.GetCurrentRange(conveyorNumber, (decimal)Value).Number;

                    var nextRange = indicationService.GetNextRange(conveyorNumber, rangeNumber);

                    var newResolution = indicationService.GetResolutionForRange(conveyorNumber, nextRange.Number, TestType);

                    // The rounded reading is kept while the range id becomes set, so later
                    // SetValue and ConfirmValue calls keep this range's step instead of
                    // recomputing it.
                    Value = CreateRangedNumeric(Value.RoundedValue, nextRange.Number, newResolution);

                    SetCanSwitchRange(conveyorNumber, indicationService);
                })
                .AsUnit();

        public Result<Unit, IValidationState> SetPreviousRange(int conveyorNumber, IAWIIndicationService indicationService) =>
                ValidationStateBuilder.Pure(indicationService ?? throw new ArgumentNullException(nameof(indicationService)))
                .TapIf(indicationService.CanUsePreviousRange(conveyorNumber, Value.RoundedValue, Value.RangeId?.Value), c =>
                {
                    var rangeNumber = Value.RangeId?.Value ?? indicationService.GetCurrentRange(conveyorNumber, (decimal)Value).Number;

                    var previousRange = indicationService.GetPreviousRange(conveyorNumber, rangeNumber);

                    var newResolution = indicationService.GetResolutionForRange(conveyorNumber, previousRange.Number, TestType);

                    Value = CreateRangedNumeric(Value.RoundedValue, previousRange.Number, newResolution);

                    SetCanSwitchRange(conveyorNumber, indicationService);
                })
                .AsUnit();

        /// <summary>
        /// The service works out both flags from the rounded reading and the current range id, so
        /// they reflect the value only as it stood at the last call.
        /// </summary>
        protected void SetCanSwitchRange(int conveyorNumber, IAWIIndicationService indicationService)
        {
            if (indicationService == null) { throw new ArgumentNullException(nameof(indicationService)); }

            CanUseNextRange = indicationService.CanUseNextRange(conveyorNumber, Value.RoundedValue, Value.RangeId?.Value);
            CanUsePreviousRange = indicationService.CanUsePreviousRange(conveyorNumber, Value.RoundedValue, Value.RangeId?.Value);
        }

        /// <summary>
        /// Restores the InitialValue snapshot and refreshes the range flags; Confirmed and
        /// Timestamp are left as they are, and a null service throws from SetCanSwitchRange.
        /// </summary>
        internal Result<Unit, IValidationState> RevertValue(IAWIIndicationService indicationService, int conveyorNumber) =>
                ValidationStateBuilder.Pure()
                .Tap(() =>
                {
                    Value = InitialValue;
                    SetCanSwitchRange(conveyorNumber, indicationService);
                })
               .AsUnit();

        /// <summary>
        /// Wraps a plain decimal with no range, step or precision information.
        /// </summary>
        /// <summary>
        /// A value read back from an LMDC file: not validated, the current range kept, the precision
        /// taken from the value, and the reading confirmed.
        /// </summary>
        internal void SetLMDCValue(decimal value)
        {
            // The current range id carries over, but neither InitialValue nor the range flags are
            // updated, so a later RevertValue returns to the earlier snapshot.
            Value = new RangedNumeric(value, value.GetLastSignificantFractionalDigitPosition(), false, Value.RangeId);
            Confirmed = true;
            Timestamp = DateTimeOffset.Now;
        }

        /// <summary>
        /// Confirms a reading left unconfirmed before the one being confirmed, with its value as it
        /// is; a reading already confirmed keeps its timestamp.
        /// </summary>
        internal void ConfirmPreviousValue(DateTimeOffset timestamp)
        {
            if (Confirmed)
                return;
            // The snapshot lets a later RevertValue return to this reading.
            InitialValue = Value;
            Confirmed = true;
            Timestamp = timestamp;
        }

        protected internal static RangedNumeric NumericFromDecimal(decimal value) =>
        RangedNumeric.Create(Numeric.Create(value), null, null, null, null, false, null);
    }
}
