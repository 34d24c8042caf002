/*
 * Extension helpers that adapt general indication DTOs into their static eccentricity forms. One
 * bundles a value change result with static eccentricity values and validation messages. Another
 * flattens an indication summary and those values into one record. A third lifts a nullable
 * decimal into a ranged numeric.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Extensions
{
    public static class StaticEccentricityDtoExtensions
    {
        /// <summary>
        /// IndicationValuesChangedHandler uses this to build the payload of its event, and all
        /// three arguments pass into the record unchanged.
        /// </summary>
        public static StaticEccentricityIndicationValuesChangeResultDto InStaticEccentricityContext(this
                IndicationValueChangeResultDto context, StaticEccentricityIndicationValuesDto values,
            ValidationErrorCollection messages) =>
            new(context, values, messages);


        /// <summary>
        /// Spreads the indication, its confirmation and range-switch state and the static
        /// eccentricity values into the one summary record.
        /// </summary>
        public static StaticEccentricityIndicationSummaryDto InStaticEccentricityContext(this IndicationSummaryDto context,
            StaticEccentricityIndicationValuesDto values) =>
            new(context.Value.Id,
                context.Value.Value,
                context.Value.Position,
                context.State.ConfirmationState.Confirmed,
                context.State.ConfirmationState.Timestamp,
                context.State.RangeSwitchState.CanUseNextRangeReadability,
                context.State.RangeSwitchState.CanUsePreviousRangeReadability,
                values.DeviationFromCenter,
                values.ErrorFromLoad,
                values.Result);

        /// <summary>
        /// A null input gives null. For example, 2.5m gives a RangedNumeric whose numeric is 2.5,
        /// with every other Create argument null except the false flag.
        /// </summary>
        public static RangedNumeric? ToMpeValueNumeric(this decimal? value)
        {
            return value.HasValue
                ?  RangedNumeric.Create(Numeric.Create(value.Value), null, null, null, null, false, null)
                : null;

        }

    }
}
