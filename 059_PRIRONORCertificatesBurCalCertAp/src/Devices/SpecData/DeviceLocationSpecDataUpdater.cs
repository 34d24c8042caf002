using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.SpecData;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using static CSharpFunctionalExtensions.AsyncResultExtensionsBothOperands;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.SpecData
{
    /// <summary>
    /// An implementation of <see cref="ISpecDataUpdater"/> to communicate location data to the instrument.
    /// </summary>
    public sealed class DeviceLocationSpecDataUpdater : ISpecDataUpdater
    {
        private readonly ISpecDataService _specDataService;
        private readonly ICertificateRepository _certRepository;

        public DeviceLocationSpecDataUpdater(ISpecDataService specDataService,
            ICertificateRepository certRepository)
        {
            _specDataService = specDataService.ThrowIfNull(nameof(specDataService));
            _certRepository = certRepository.ThrowIfNull(nameof(certRepository));
        }

        /// <inheritdoc />
        public async Task<Result<Unit, IValidationState>> Update(CancellationToken cancellationToken)
        {
            return await _certRepository.GetAsync(cancellationToken)
                .Tap(async cert => await _specDataService
                    .Update<DeviceLocationInfo>(cert.DeviceLocation, cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}
