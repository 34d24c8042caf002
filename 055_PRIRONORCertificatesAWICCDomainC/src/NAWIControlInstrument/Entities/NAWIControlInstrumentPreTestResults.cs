/*
 * Computes and stores the mean, the rounded mean and the standard deviation of pre-test indication
 * values. Create starts from a Pure result and asks the service for a resolution from the test
 * load's rounded value and range id. It then passes the indications to CalculateResults and builds
 * the entity from the returned tuple. RecalculateResults runs the same calculation and overwrites
 * the three properties in place. Both rounding precisions are taken from the last significant
 * fractional digit of the values involved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Entities;

public class NAWIControlInstrumentPreTestResults : Entity
{
    public decimal MeanValue { get; private set; }
    public decimal RoundedMeanValue { get; private set; }
    public decimal StandardDeviation { get; private set; }

    private NAWIControlInstrumentPreTestResults() { }

    private NAWIControlInstrumentPreTestResults(decimal meanValue, decimal standardDeviation,
        decimal roundedMeanValue)
    {
        MeanValue = meanValue;
        StandardDeviation = standardDeviation;
        RoundedMeanValue = roundedMeanValue;
    }

    public static Result<NAWIControlInstrumentPreTestResults, IValidationState> Create(
        IEnumerable<NAWIIndication> indications, NAWITestLoad nAWITestLoad,
        INAWIIndicationService nAWIIndicationService)
    {
        return
            ValidationStateBuilder.Pure()
                .Map(_ => nAWIIndicationService.GetResolution(nAWITestLoad.Value.RoundedValue,
                    nAWITestLoad.Value.RangeId?.Value))
                .Bind(resolution => CalculateResults(indications))
                .Map(result => new NAWIControlInstrumentPreTestResults(result.meanValue, result.standardDeviation,
                    result.roundedMeanValue));
    }

    private static Result<(decimal meanValue, decimal standardDeviation, decimal roundedMeanValue), IValidationState>
        CalculateResults(IEnumerable<NAWIIndication>? indications)
    {
        // The mean and deviation use each indication's OriginalValue, while the rounding precision
        // below uses RoundedValue.
        var allValues = indications?.Select(c => c.Value.OriginalValue);
        // An empty sequence makes Average throw instead of returning a failed Result.
        var meanValue = allValues?.Average();
        var standardDeviation = GetStandardDeviation(allValues);
        // The precision is the largest last-significant-digit position among the rounded values,
        // plus one. For example, if the largest position is 2, the mean is rounded to 3 places.
        // Max also throws on an empty sequence.
        var roundedMeanValue = meanValue.GetValueOrDefault().RoundToPrecision(indications!.Max(x => x.Value.RoundedValue.GetLastSignificantFractionalDigitPosition() + 1));

        return (meanValue.GetValueOrDefault(), standardDeviation, roundedMeanValue);
    }

    private static decimal GetStandardDeviation(IEnumerable<decimal>? indications)
    {
        if (indications == null) throw new ArgumentNullException(nameof(indications));

        // The deviation is wrapped in a Numeric whose precision is one past the largest
        // last-significant-digit position of the raw values, and that Numeric's RoundedValue is
        // returned.
        return new Numeric(indications.StandardDeviation(),
            indications.Max(x => x.GetLastSignificantFractionalDigitPosition() + 1)).RoundedValue;
    }

    public void RecalculateResults(IEnumerable<NAWIIndication> indications, decimal resolution)
    {
        // Tap runs only on a successful result, so the three properties are replaced together or
        // not at all.
        CalculateResults(indications)
            .Tap((res) =>
            {
                StandardDeviation = res.standardDeviation;
                MeanValue = res.meanValue;
                RoundedMeanValue = res.roundedMeanValue;
            });
    }
}
