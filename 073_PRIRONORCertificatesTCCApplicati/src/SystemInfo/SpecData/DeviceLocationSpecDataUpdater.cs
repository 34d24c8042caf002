/*
 * Copies data from the stored certificate into the specification data. It loads the certificate
 * aggregate, then writes its device location, its memo and, when the customer has a contact, that
 * contact. Each write is a Tap step on the repository result, so a failed load skips all of them.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.SpecData;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Certificate.SpecData;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.SpecData
{
    /// <summary>
    /// Pushes the device location, the internal memo and the customer contact held on the current certificate into
    /// the specification data (the next certificate's create reads all three back).
    /// </summary>
    public sealed class DeviceLocationSpecDataUpdater : ISpecDataUpdater
    {
        private readonly ISpecDataService _specDataService;
        private readonly ICertificateRepository _certRepository;

        public DeviceLocationSpecDataUpdater(ISpecDataService specDataService,
            ICertificateRepository certRepository)
        {
            // ThrowIfNull's return value is assigned, so a null dependency throws here, when the
            // object is built, rather than later in Update.
            _specDataService = specDataService.ThrowIfNull(nameof(specDataService));
            _certRepository = certRepository.ThrowIfNull(nameof(certRepository));
        }

        public async Task<Result<Unit, IValidationState>> Update(CancellationToken cancellationToken)
        {
            // Tap passes the certificate on unchanged, so the writes run in order and the chain's
            // outcome is set by GetAsync.
            var result = await _certRepository.GetAsync(cancellationToken)
                .Tap(cert => _specDataService.Update(cert.DeviceLocation, cancellationToken))
                .Tap(cert => _specDataService.Update(new MemoReadWriteModel(cert.Memo), cancellationToken))
                .TapIf(cert => cert.Customer?.CustomerContact != null, (TccCertificateAggregate cert) => _specDataService.Update(new CustomerReadWriteModel(
                    cert.Customer.CustomerContact.Email?.Value, cert.Customer.CustomerContact.Name, cert.Customer.CustomerContact.Phone), cancellationToken)).AsUnit()
                .ConfigureAwait(false);

            // AsUnit has already dropped the certificate, so callers see only success or the
            // load's validation state.
            return result;
        }
    }
}
