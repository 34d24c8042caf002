/*
 * Looks up a customer through an ARM service client and maps it to a CustomerDto. The client comes
 * from the factory in the constructor and is handed back on the first Dispose. Callers see any
 * failure as a null result.
 */
using System;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.WcfServices
{
    /// <summary>
    /// Customer service
    /// </summary>
    internal class CustomerService : ICustomerService, IDisposable
    {
        private readonly IServiceClientFactory<IArmService> _serviceClientFactory;
        private readonly ITypeMapper<PRIRONOR.Certificates.Common.ArmService.Customer, CustomerDto> _typeMapper;
        private readonly IArmService _armService;
        private bool disposed;

        /// <summary>
        /// Customer service constructor
        /// </summary>
        public CustomerService(IServiceClientFactory<IArmService> serviceClientFactory, ITypeMapper<Certificates.Common.ArmService.Customer, CustomerDto> mapper)
        {
            _serviceClientFactory = serviceClientFactory ?? throw new ArgumentNullException(nameof(serviceClientFactory));
            _typeMapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            // Creating the client after the null check means a missing factory raises
            // ArgumentNullException. The client then lives until Dispose.
            _armService = _serviceClientFactory.CreateClient();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    _serviceClientFactory.ReleaseClient(_armService);
                }
            }

            // Set even when disposing is false, so a later Dispose(true) will not release the
            // client.
            disposed = true;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc/>
        public CustomerDto GetCustomer(string customerId)
        {
            // The string id is parsed as a long before the call, for example "42" becomes 42.
            try
            {
                return _typeMapper.Map(_armService.GetCustomerById(long.Parse(customerId)));
            }
            catch (Exception)
            {
                // Every exception becomes null: a null, non-numeric or out-of-range id ("abc"
                // throws FormatException), a failed service call or a failed mapping. Callers
                // cannot tell these apart from one another.
                return null;
            }
        }
    }
}
