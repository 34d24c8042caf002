using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Entities
{
    /// <summary>
    /// Represents an indication that is obtained when a NAWIControlInstrumentTest is carried out
    /// </summary>
    public class NAWIIndication : AwiccBaseIndication
    {
        #region Constructors
        private NAWIIndication()
        {
        }

        private NAWIIndication(RangedNumeric value, IndicationId indicationId, int position, AwiccTestType testType, decimal deviation) : base(value, indicationId, position, testType)
        {
            Deviation = deviation;
        }
        #endregion
        #region Public properties
        public decimal Deviation { get; private set; }
        #endregion
        #region Public Methods (Relative to creating a NAWI Indication)

        /// <summary>
        /// Creates a NAWI Indication from a candidate, and initializes the necessary properties
        /// </summary>
        /// <param name="candidate">The NAWI indication candidate</param>
        /// <param name="indicationService">Domain service to manage the NAWI Indications</param>
        /// <returns>Result of indication creation</returns>
        /// <exception cref="ArgumentNullException">If required parameters are null</exception>
        public static Result<NAWIIndication, IValidationState> Create(NAWIIndicationCandidate candidate, INAWIIndicationService indicationService, bool acceptNegativeValue = false)
        {
            // A null candidate throws; a candidate that fails validation returns errors before any
            // IndicationId or resolution is worked out.
            return Validate(candidate ?? throw new ArgumentNullException(nameof(candidate)), acceptNegativeValue)
                .Bind(_ => IndicationId.Create(candidate.Position, candidate.Id))
                .Map(indicationId =>
                {
                    //Resolution would need to be recalculated even if the Value was copied 
                    var resolution = indicationService.GetResolution(candidate.Value, null);
                    // A new indication starts with no range (null range id), so the service picks
                    // the resolution from the value alone.
                    var value = CreateRangedNumeric(candidate.Value, null, resolution);

                    // The following property doesn't concern the base defined in NAWIControlInstruments 
                    return new NAWIIndication(
                        value,
                        indicationId,
                        candidate.Position,
                        AwiccTestType.NAWI,
                        decimal.Zero.RoundToPrecision(value.Precision));
                })
                .Tap(c => c.SetCanSwitchRange(indicationService));
        }

        /// <summary>
        /// Checks if when setting the testload the indication is can switch
        /// </summary>
        /// <param name="indicationService">Domain service to manage the NAWI Indications</param>
        private void SetCanSwitchRange(INAWIIndicationService indicationService)
        {
            if (indicationService == null)
                throw new ArgumentNullException(nameof(indicationService));

            // Both flags are recalculated together from the rounded value and current range, so
            // they must be refreshed after every change to Value.
            CanUseNextRange = indicationService.CanUseNextRange(Value.RoundedValue, Value.RangeId?.Value);
            CanUsePreviousRange = indicationService.CanUsePreviousRange(Value.RoundedValue, Value.RangeId?.Value);
        }
        #endregion
        #region Public methods (Relative to changing the NAWI Indication value)

        /// <summary>
        /// Switches the indication to the next range
        /// </summary>
        /// <param name="indicationService">Domain service to manage the NAWI Indications</param>
        public Result<Unit, IValidationState> SetNextRange(INAWIIndicationService indicationService)
        {
            // When CanUseNextRange is false the call does nothing and still succeeds; a null
            // service throws even in that case.
            return ValidationStateBuilder.Pure(indicationService ?? throw new ArgumentNullException(nameof(indicationService)))
                    .TapIf(CanUseNextRange,
                    c =>
                    {
                        //We need the rangeIdValue to pass to the next GetResolucion
                        var currentRangeIdValue = indicationService.GetCurrentRange(Value.RoundedValue, Value.RangeId?.Value).Id.Value;
                        //Get the next Range
                        var nextRange = indicationService.GetNextRange(currentRangeIdValue);

                        var resolution = indicationService.GetResolution(Value.RoundedValue, nextRange?.Id?.Value);
                        // Only range and resolution change; the rounded value is kept, though it
                        // is rounded again to the new resolution.
                        Value = CreateRangedNumeric(Value.RoundedValue, nextRange?.Id?.Value, resolution);

                        SetCanSwitchRange(indicationService);
                    })
                    .AsUnit();
        }

        /// <summary>
        /// Switches the indication to the previous range
        /// </summary>
        /// <param name="indicationService">Domain service to manage the NAWI Indications</param>
        public Result<Unit, IValidationState> SetPreviousRange(INAWIIndicationService indicationService)
        {
            return ValidationStateBuilder.Pure(indicationService ?? throw new ArgumentNullException(nameof(indicationService)))
                    .TapIf(CanUsePreviousRange,
                    c =>
                    {
                        //We need the rangeIdValue to pass to the next GetResolucion
                        var currentRangeIdValue = indicationService.GetCurrentRange(Value.RoundedValue, Value.RangeId?.Value).Id.Value;

                        //Get the previous Range
                        var previousRange = indicationService.GetPreviousRange(currentRangeIdValue);

                        var resolution = indicationService.GetResolution(Value.RoundedValue, previousRange?.Id?.Value);
                        // Mirrors SetNextRange: the value stays the same and only the range and
                        // its resolution move one step back.
                        Value = CreateRangedNumeric(Value.RoundedValue, previousRange?.Id?.Value, resolution);

                        SetCanSwitchRange(indicationService);
                    })
                    .AsUnit();
        }

        /// <summary>
        /// Reverts the value of the indication to the initial value (only to be used for a NAWI indication that is not confirmed)
        /// </summary>
        /// <returns>Result of value reverting</returns>
        internal Result<Unit, IValidationState> RevertValue(INAWIIndicationService indicationService)
        {
            // Restores the value stored at the last confirmation, dropping unconfirmed SetValue
            // and range changes, then refreshes the switch flags to match.
            return ValidationStateBuilder.Pure(Value = InitialValue)
                .Tap(() => SetCanSwitchRange(indicationService))
                .AsUnit();
        }
        #endregion
        #region Public methods (Confirming the indication)

        /// <summary>
        /// Confirms the indication, meaning the value is rounded and the deviation is calculated
        /// </summary>
        /// <param name="indicationService">Domain service to manage the NAWI Indications</param>
        /// <param name="testLoadValue">The test load value obtained from the NAWI Setup to calculate deviation from the indication</param>
        /// <param name="acceptNegativeValue">A value of true indicates that the negative values are acceptable, false otherwise</param>
        /// <returns>Result of indication confirmation</returns>
        public Result<Unit, IValidationState> ConfirmValue(INAWIIndicationService indicationService, decimal testLoadValue, bool acceptNegativeValue = true)
        {
            // A value that fails validation stops the chain, so Deviation, InitialValue and
            // Confirmed are left untouched.
            return ValidationStateBuilder.Pure()
                .Check(c => ValidateValue((decimal)Value, Id, acceptNegativeValue))
                .Tap(() => Deviation = (decimal)Value - testLoadValue)
                .Tap(() =>
                {
                    // Resolution would need to be recalculated 
                    var resolution = indicationService.GetResolution((decimal)Value, Value.RangeId?.Value);
                    // Both Value and InitialValue take the rounded value, so a later RevertValue
                    // returns to this confirmed reading.
                    Value = InitialValue = CreateRangedNumeric((decimal)Value, Value.RangeId?.Value, resolution);
                })
                .Tap(() =>
                {
                    Confirmed = true;
                    Timestamp = DateTimeOffset.Now;
                });
        }

        /// <summary>
        /// Confirms an earlier reading as it stands (its value becomes the confirmed one) at the given time.
        /// </summary>
        public void ConfirmPreviousValue(DateTimeOffset confirmationTime)
        {
            InitialValue = Value;
            Confirmed = true;
            Timestamp = confirmationTime;
        }

        /// <summary>
        /// Calculates a new value for the indication after confirmation, but doesn't modify the init value, meaning the indication is not confirmed
        /// </summary>
        /// <param name="value">The new value for the indication</param>
        /// <param name="rangeId">The range the new value belongs to, if any</param>
        /// <param name="nAWIIndicationService">Domain service to manage the NAWI Indications</param>
        /// <returns>A result with a unit value if successful, or a result with an unsuccessful state if the operation fails.</returns>
        public Result<Unit, IValidationState> SetValue(decimal value, int? rangeId, INAWIIndicationService nAWIIndicationService)
        {
            return ValidationStateBuilder.Pure(nAWIIndicationService ?? throw new ArgumentNullException(nameof(nAWIIndicationService)))
                .Tap(_ =>
                {
                    // A null rangeId keeps the current range; the same fallback range is used both
                    // for resolution and for the stored value. InitialValue is not touched.
                    Value =
                        CreateRangedNumeric(value,
                            rangeId ?? Value.RangeId?.Value, 
                            nAWIIndicationService.GetResolution(value, rangeId ?? Value.RangeId?.Value));
                })
                .Tap(_ => SetCanSwitchRange(nAWIIndicationService))
                .AsUnit();
        }
        #endregion
    }
}
