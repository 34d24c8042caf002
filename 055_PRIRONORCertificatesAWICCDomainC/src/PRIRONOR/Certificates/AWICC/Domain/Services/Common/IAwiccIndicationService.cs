/*
 * Weighing-range operations on indications. Next and previous range readability come in matched
 * sets: CanUse checks on a RangedNumeric or an AwiccIndication, Use methods that return a Result
 * with an IValidationState on failure, and GetRoundedValue methods that return a RangedNumeric
 * directly. The range id is optional for next and previous moves but required by SetRoundedValue
 * and GetRoundedValue.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Services.Common
{
    public interface IAwiccIndicationService
    {
        public bool CanUseNextRangeReadability(
            RangedNumeric value,
            RangeList ranges);

        public bool CanUseNextRangeReadability(
            AwiccIndication indication,
            RangeList ranges);

        public Result<RangedNumeric, IValidationState> UseNextRangeReadability(
            decimal value,
            WeighingRangeId? rangeId,
            RangeList ranges,
            AwiccTestType awiccTestType);

        public bool CanUsePreviousRangeReadability(
            RangedNumeric value,
            RangeList ranges);

        public bool CanUsePreviousRangeReadability(
            AwiccIndication indication,
            RangeList ranges);

        public Result<RangedNumeric, IValidationState> UsePreviousRangeReadability(
            decimal value,
            WeighingRangeId? rangeId,
            RangeList ranges,
            AwiccTestType awiccTestType);

        /// <summary>
        /// Returns an indication for the value, while the overload below sets the value on an
        /// indication it is given and returns only Unit.
        /// </summary>
        public Result<AwiccIndication, IValidationState> SetRoundedValue(
            decimal value,
            WeighingRangeId rangeId,
            RangeList ranges,
            bool confirmValue = true);

        /// <summary>
        /// confirmValue defaults to true, as in AwiccAuditedIndication.SetValue, where true on a
        /// confirmed indication with a changed value leads to an audit request instead of a write.
        /// </summary>
        public Result<Unit, IValidationState> SetRoundedValue(
            AwiccIndication indication,
            decimal value,
            WeighingRangeId rangeId,
            RangeList ranges,
            bool confirmValue = true);

        public bool IsManualEditable(string indicationCollectMethod);

        public RangedNumeric GetNextRangeRoundedValue(
            decimal value,
            WeighingRangeId? rangeId,
            RangeList ranges,
            AwiccTestType awiccTestType);

        public RangedNumeric GetPreviousRangeRoundedValue(
            decimal value,
            WeighingRangeId? rangeId,
            RangeList ranges,
            AwiccTestType awiccTestType);

        /// <summary>
        /// original is optional and defaults to null.
        /// </summary>
        public RangedNumeric GetRoundedValue(
            decimal value,
            WeighingRangeId rangeId,
            RangeList ranges,
            AwiccTestType awiccTestType,
            RangedNumeric? original = null);

        public decimal GetPrecisionReadability(int precision);
    }
}
