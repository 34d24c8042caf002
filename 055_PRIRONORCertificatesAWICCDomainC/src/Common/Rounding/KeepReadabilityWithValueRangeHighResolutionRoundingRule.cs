/*
 * Rounds a value for a high-resolution conveyor without changing the value: it finds the weighing
 * range the value falls in and attaches that range's high resolution. The conveyor's range list is
 * loaded through the certificate repository and matched synchronously by blocking on the
 * asynchronous result. If the list can't be loaded, the value is returned as a plain numeric with
 * no resolution.
 */
using System;
using System.Threading;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding.Parameters;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding;

/// <summary>
/// Rounds according to a high resolution like a regular resolution,
/// while keeping the value, which means regular resolution range,
/// independent of the rounded high resolution.
/// </summary>
internal sealed class KeepReadabilityWithValueRangeHighResolutionRoundingRule(ICertificateRepository certRepository, IAwiccHighResolutionService highResolutionService):
  IRoundingRule<HighResolutionRoundingConveyorParameter>
{
  private readonly ICertificateRepository _certRepository = certRepository ?? throw new ArgumentNullException(nameof(certRepository));
  private IAwiccHighResolutionService _highResolutionService = highResolutionService ?? throw new ArgumentNullException(nameof(highResolutionService));

  /// <summary>
  /// Uses CancellationToken.None and blocks with GetAwaiter().GetResult(), so this call can't be
  /// cancelled.
  /// </summary>
  public RangedNumeric RoundValue(decimal value, HighResolutionRoundingConveyorParameter parameter) =>
    _certRepository
      .GetRangeListForConveyor(parameter.ConveyorNumber, CancellationToken.None)
      .Match(
        ranges =>
        {
          // The range is picked from the unrounded value.
          var range = ranges.GetValueRange(value);
          // The test type of the parameter decides which resolution the high-resolution service
          // returns for the range.
          var newResolution = _highResolutionService.GetResolution(range, parameter.TestType);

          // Value and resolution are each passed twice, so both positions carry the same number.
          return RangedNumeric.Create(value, value, null, null, newResolution, newResolution, false, null);
        },
        err => RangedNumeric.Create(Numeric.Create(value), null, null, null, null, false, null)
      ).GetAwaiter().GetResult();
}
