/*
 * Pushes the stored certificate's device location and, when there is one, the customer's contact
 * to the instrument through the spec data service. The steps run in a fixed order: the certificate
 * is loaded and its DeviceLocation written, then the customer is loaded and its contact written,
 * and the outcome is reduced to a Unit result. A failure loading the certificate stops the chain
 * before the customer is read, and a failure loading the customer skips the contact write.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.SpecData;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Customer;
using PRIRONOR.Certificates.BurCalCert.Domain.Customer.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using static CSharpFunctionalExtensions.AsyncResultExtensionsBothOperands;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.SpecData
{
    /// <summary>
    /// An implementation of <see cref="ISpecDataUpdater"/> to communicate location data and the customer contact to the
    /// instrument (the next certificate's create reads both back).
    /// </summary>
    public sealed class DeviceLocationSpecDataUpdater : ISpecDataUpdater
    {
        private readonly ISpecDataService _specDataService;
        private readonly ICertificateRepository _certRepository;
        private readonly ICustomerRepository _customerRepository;

        public DeviceLocationSpecDataUpdater(ISpecDataService specDataService,
            ICertificateRepository certRepository, ICustomerRepository customerRepository)
        {
            _specDataService = specDataService.ThrowIfNull(nameof(specDataService));
            _certRepository = certRepository.ThrowIfNull(nameof(certRepository));
            _customerRepository = customerRepository.ThrowIfNull(nameof(customerRepository));
        }

        /// <inheritdoc />
        public async Task<Result<Unit, IValidationState>> Update(CancellationToken cancellationToken)
        {
            // Tap passes the certificate result on unchanged, and Bind then drops it and moves to
            // the customer only when the certificate load succeeded. TapIf skips the contact write
            // when CustomerContact is null, which avoids dereferencing its Email, Name and Phone.
            // Email may itself be null, and then null is sent as the address.
            return await _certRepository.GetAsync(cancellationToken)
                .Tap(async cert => await _specDataService
                    .Update<DeviceLocationInfo>(cert.DeviceLocation, cancellationToken))
                .Bind(_ => _customerRepository.GetAsync(cancellationToken))
                .TapIf(customer => customer.CustomerContact != null, (CustomerAggregate customer) => _specDataService.Update(new CustomerReadWriteModel(
                    customer.CustomerContact.Email?.Value, customer.CustomerContact.Name, customer.CustomerContact.Phone), cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}
