/*
 * Declares how indications are handled against a list of weighing ranges. It covers checks and
 * steps that round a value with the next or previous range's readability, setting a rounded value
 * on a new or existing indication, and computing rounded values without changing anything.
 * Operations that can fail return a Result carrying a validation state, while the Get methods
 * return a RangedNumeric directly. Each Can method has overloads for a RangedNumeric and for an
 * AwiccIndication, so a caller can test a move before calling the matching Use method.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;


namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Services
{
    public interface IAwiccIndicationService
    {
        bool CanUseNextRangeReadability(RangedNumeric value,
                                        RangeList ranges);

        bool CanUseNextRangeReadability(AwiccIndication indication,
                                        RangeList ranges);

        /// <summary>
        /// Takes the current range id and the test type in addition to the range list, which the
        /// matching Can checks do not take.
        /// </summary>
        Result<RangedNumeric, IValidationState> UseNextRangeReadability(decimal value,
                                                                        WeighingRangeId rangeId,
                                                                        RangeList ranges,
                                                                        AwiccTestType awiccTestType);

        bool CanUsePreviousRangeReadability(RangedNumeric value,
                                            RangeList ranges);

        bool CanUsePreviousRangeReadability(AwiccIndication indication,
                                            RangeList ranges);

        Result<RangedNumeric, IValidationState> UsePreviousRangeReadability(decimal value,
                                                                            WeighingRangeId rangeId,
                                                                            RangeList ranges,
                                                                            AwiccTestType awiccTestType);

        /// <summary>
        /// This overload returns a new indication, while the one below sets the value on an
        /// indication the caller passes in and returns Unit; confirmValue defaults to true in both.
        /// </summary>
        Result<AwiccIndication, IValidationState> SetRoundedValue(decimal value,
                                                                  WeighingRangeId rangeId,
                                                                  RangeList ranges,
                                                                  bool confirmValue = true);
        Result<Unit, IValidationState> SetRoundedValue(AwiccIndication indication,
                                                       decimal value,
                                                       WeighingRangeId rangeId,
                                                       RangeList ranges,
                                                       bool confirmValue = true);

        bool IsManualEditable(string indicationCollectMethod);

        RangedNumeric GetNextRangeRoundedValue(decimal value,
                                               WeighingRangeId rangeId,
                                               RangeList ranges,
                                               AwiccTestType awiccTestType);

        RangedNumeric GetPreviousRangeRoundedValue(decimal value,
                                                   WeighingRangeId rangeId,
                                                   RangeList ranges,
                                                   AwiccTestType awiccTestType);

        /// <summary>
        /// Unlike the next and previous variants, this method takes an optional original
        /// RangedNumeric that defaults to null.
        /// </summary>
        RangedNumeric GetRoundedValue(decimal value,
                                      WeighingRangeId rangeId,
                                      RangeList ranges,
                                      AwiccTestType awiccTestType,
                                      RangedNumeric? original = null);

        /// <summary>
        /// Maps an integer precision to a readability value.
        /// </summary>
        decimal GetPrecisionReadability(int precision);
    }
}
