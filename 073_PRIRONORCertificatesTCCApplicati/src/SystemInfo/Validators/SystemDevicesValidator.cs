/*
 * Reports whether the system record can be loaded, returning true or false inside a successful
 * result.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Validators
{
    public class SystemDevicesValidator : ISystemDevicesValidator
    {
        private readonly ISystemRepository systemRepository;

        public SystemDevicesValidator(ISystemRepository systemRepository)
        {
            this.systemRepository = systemRepository;
        }

        public async Task<Result<bool, IValidationState>> Validate(CancellationToken cancellationToken)
        {
            // A null repository throws here, on the call, because the constructor accepts it
            // unchecked.
            systemRepository.ThrowIfNull(nameof(systemRepository));

            var systemResult = await systemRepository.GetAsync(cancellationToken)
                 .AsUnit().ConfigureAwait(false);

            // The failure's validation state is dropped; only its success flag survives.
            return systemResult.IsSuccess;
        }
    }
}
