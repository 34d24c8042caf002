using System.Collections.ObjectModel;

using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates
{
    /// <summary>
    /// Агрегированный кандидат завершенных приборов
    /// </summary>
    /// <param name="Devices">Список кандидатов завершенных приборов</param>
    public sealed record CompletedDevicesCandidate(
        ReadOnlyCollection<CompletedDeviceCandidate> Devices);
}
