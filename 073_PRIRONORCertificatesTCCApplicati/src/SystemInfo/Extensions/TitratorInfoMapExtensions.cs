using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.Common.Domain.Titrators.Devices.Candidates;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Extensions;

/// <summary>
/// Extension methods for the TitratorInfoMap <see cref="TitratorInfoMap" /> class.
/// </summary>
public static class TitratorInfoMapExtensions
{
  /// <summary>
  /// Converts the <see cref="DeviceLocationDto" /> to a <see cref="DeviceLocationCandidate" />.
  /// </summary>
  /// <param name="dto"><see cref="DeviceLocationDto" />.</param>
  /// <returns>The mapped object.</returns>
  public static DeviceLocationCandidate ToCandidate(this DeviceLocationDto? dto)
  {
    // A null dto gives a candidate with all three fields null and does not throw, so any check of
    // a missing location falls to the candidate.
    return new DeviceLocationCandidate(Building: dto?.Building,
                                       Floor: dto?.Floor,
                                       Room: dto?.Room);
  }
}
