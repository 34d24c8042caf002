/*
 * Declares one cancellable asynchronous check that yields a boolean on success or an
 * IValidationState on failure.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Validators
{
    public interface IDevicesCompletedValidator
    {
        Task<Result<bool, IValidationState>> Validate(CancellationToken cancellationToken);
    }
}
