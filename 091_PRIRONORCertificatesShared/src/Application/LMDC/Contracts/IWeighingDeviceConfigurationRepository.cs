using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Application.LMDC.Models;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;

/// <summary>
/// Gives the configuration of the weighing device under test, which the direct connection checks
/// the connected device against.
/// </summary>
public interface IWeighingDeviceConfigurationRepository
{
    Task<WeighingDeviceConfiguration> GetWeighingDeviceConfigurationAsync(CancellationToken cancellationToken);
}
