/*
 * Reports whether the batch of devices is completed by asking the devices query repository and
 * returning its result unchanged, including any validation failure. The repository is the only
 * state held, and the constructor passes it through ThrowIfNull before storing it.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Validators
{
    /// <summary>
    /// Evaluates if the batch of devices is completed.
    /// </summary>
    public class DevicesCompletedValidator : IDevicesCompletedValidator
    {
        private readonly IDevicesQueryRepository _queryRepository;

        public DevicesCompletedValidator(IDevicesQueryRepository queryRepository)
        {
            _queryRepository = queryRepository.ThrowIfNull(nameof(queryRepository));
        }

        /// <inheritdoc />
        public async Task<Result<bool, IValidationState>> Validate(CancellationToken cancellationToken)
        {
            // Nothing is cached, so every call queries the repository again.
            return await _queryRepository.AreDevicesCompleted(cancellationToken)
                .ConfigureAwait(false);
        }
    }
}
