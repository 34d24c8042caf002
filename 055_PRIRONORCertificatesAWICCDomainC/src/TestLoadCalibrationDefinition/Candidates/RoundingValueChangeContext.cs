using System;

using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Services;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;

/// <summary>
///     Gives the context for a value rounding change operation.
/// </summary>
/// <param name="Id">The unique identifier of the indication.</param>
/// <param name="Value">The unambiguous value of the indication.</param>
/// <param name="RangeId">The weighing range identifier the indication is within.</param>
/// <param name="IndicationService">
///     The <see cref="IAwiccIndicationService" /> which will supply information about how the indication is to be
///     rounded.
/// </param>
public record class RoundingValueChangeContext(Guid Id, decimal Value, WeighingRangeId RangeId,
    IAwiccIndicationService IndicationService) : IndicationValueChangeContext(Id, Value);
