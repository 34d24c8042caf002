/*
 * Turns a raw integer into a DeviceId by delegating to DeviceId.Create, returning its validation
 * result unchanged.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.Extensions
{
    public static class ValueObjectExtensions
    {
        /// <summary>
        /// Casts int to <see cref="DeviceId"/>.
        /// </summary>
        public static Result<DeviceId, IValidationState> ToDeviceId(this int deviceId)
        {
            return DeviceId.Create(deviceId);
        }
    }
}
