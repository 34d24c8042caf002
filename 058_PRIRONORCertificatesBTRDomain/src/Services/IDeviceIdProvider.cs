/*
 * Returns the current DeviceId wrapped in a result, so a failure surfaces as a validation state.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Services
{
    public interface IDeviceIdProvider
    {
        Result<DeviceId, IValidationState> CurrentDeviceId();
    }
}
