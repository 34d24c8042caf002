/*
 * Declares an asynchronous check of system details that yields either a boolean or a validation
 * state.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Validators
{
    public interface ISystemDetailsValidator
    {
        Task<Result<bool, IValidationState>> Validate(CancellationToken cancellationToken);
    }
}
