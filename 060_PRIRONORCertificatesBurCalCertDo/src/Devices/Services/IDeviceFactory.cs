using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators.Abstractions;

using PRIRONOR.Certificates.BurCalCert.Domain.Common;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Services;

/// <summary>
/// Represents a factory of <see cref="DsmDevice"/>s
/// </summary>
public interface IDeviceFactory : IService
{
    /// <summary>
    /// Represents a factory method of <see cref="DsmDevice"/>s with manually entered data
    /// </summary>
    /// <param name="candidate">The <see cref="DeviceCandidate"/></param>
    Result<OneOf<DsmDevice, ManuallyEnteredDevice>, IValidationState> Create(DeviceCandidate candidate);
}
