/*
 * Reports whether all data has been loaded for the batch of devices by asking the devices query
 * repository and returning its result unchanged, failures included. The repository is the only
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
    /// Evaluates if all data was loaded for the batch of devices.
    /// </summary>
    public class DevicesInfoValidator : IDevicesInfoValidator
    {
        private readonly IDevicesQueryRepository _queryRepository;

        public DevicesInfoValidator(IDevicesQueryRepository queryRepository)
        {
            _queryRepository = queryRepository.ThrowIfNull(nameof(queryRepository));
        }

        /// <inheritdoc />
        public async Task<Result<bool, IValidationState>> Validate(CancellationToken cancellationToken)
        {
            // Nothing is cached, so each call asks the repository again.
            return await _queryRepository.IsInformationLoaded(cancellationToken)
                .ConfigureAwait(false);
        }
    }
}
