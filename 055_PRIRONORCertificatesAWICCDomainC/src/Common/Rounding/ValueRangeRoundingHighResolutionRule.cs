/*
 * Rounds a value at high resolution against the range list passed in with the parameter, rather
 * than one loaded from a repository. It finds the value's range, gets that range's resolution for
 * the test type from the high-resolution service, and rounds including the last repeatability
 * digit.
 */
using System;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding.Parameters;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding;

internal sealed class ValueRangeRoundingHighResolutionRule : IRoundingRule<HighResolutionRoundingRangeListParameter>
{
    private IAwiccHighResolutionService _highResolutionService;

    public ValueRangeRoundingHighResolutionRule(IAwiccHighResolutionService awiccHighResolutionService)
    {
        _highResolutionService = awiccHighResolutionService ?? throw new ArgumentNullException(nameof(awiccHighResolutionService));
    }
    public RangedNumeric RoundValue(decimal value, HighResolutionRoundingRangeListParameter parameter)
    {
        // A null parameter throws before its range list is read.
        if (parameter == null)
            throw new ArgumentNullException(nameof(parameter));

        var range = parameter.Ranges.GetValueRange(value);   
        var resolution = _highResolutionService.GetResolution(range, parameter.TestType);
        var roundedValue = value.RoundIncludeLastRepeatabilityDigit(resolution);
               
        // Raw and rounded values are both kept, and the resolution fills both resolution
        // arguments.
        return RangedNumeric.Create(value, roundedValue, null, null, resolution, resolution);
    }
}
