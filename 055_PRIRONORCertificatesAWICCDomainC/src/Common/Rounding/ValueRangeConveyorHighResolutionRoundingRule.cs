/*
 * Rounds a measured value for a conveyor at high resolution. It loads that conveyor's range list,
 * finds the range the value falls into, asks the high-resolution service for that range's
 * resolution under the given test type, and rounds to it including the last repeatability digit.
 * The result keeps both the raw and rounded value, with the resolution passed for both resolution
 * slots. If the range list cannot be loaded, the value is wrapped without rounding.
 */
using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding.Parameters;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding;

internal sealed class ValueRangeConveyorHighResolutionRoundingRule : IRoundingRule<HighResolutionRoundingConveyorParameter>
{
    private readonly ICertificateRepository _certRepository;
    private IAwiccHighResolutionService _highResolutionService;

    public ValueRangeConveyorHighResolutionRoundingRule(
        ICertificateRepository certRepository, IAwiccHighResolutionService highResolutionService)
    {
        _certRepository = certRepository ?? throw new ArgumentNullException(nameof(certRepository));
        _highResolutionService = highResolutionService ?? throw new ArgumentNullException(nameof(highResolutionService));
    }

    public RangedNumeric RoundValue(decimal value, HighResolutionRoundingConveyorParameter parameter)
    {
       // The repository call is awaited synchronously through GetAwaiter().GetResult(), because
       // RoundValue must return a RangedNumeric directly.
       return _certRepository.GetRangeListForConveyor(parameter.ConveyorNumber)
           .Match(ranges =>
           {
               var range = ranges.GetValueRange(value);   
               var resolution = _highResolutionService.GetResolution(range, parameter.TestType);
               var roundedValue = value.RoundIncludeLastRepeatabilityDigit(resolution);
               
               return RangedNumeric.Create(value, roundedValue, null, null, resolution, resolution);
           }, err => RangedNumeric.Create(Numeric.Create(value)))
           .GetAwaiter().GetResult();
    }
}
