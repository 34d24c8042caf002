using Castle.Core.Logging;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Customer.Readers
{
    /// <summary>
    /// Maps a certificate data model to the certificate aggregate, using the specification factory,
    /// the certificate id validator and the machine time provider.
    /// </summary>
    public class CertificateDataModelReadMapper :
        DataModelReader<CertificateDataModel, BurCalCertCertificateAggregate>
    {
        private readonly ILogger _logger;
        private readonly ISpecificationFactory _specFactory;
        private readonly ICertificateIdValidator _certificateIdValidator;
        private readonly IMachineTimeProvider _machineTimeProvider;

        /// <summary>
        /// All four dependencies are required and are checked for null on construction.
        /// </summary>
        public CertificateDataModelReadMapper(ILogger logger, ISpecificationFactory specFactory, ICertificateIdValidator certificateIdValidator, IMachineTimeProvider machineTimeProvider)
        {
            _logger = logger.ThrowIfNull(nameof(logger));
            _specFactory = specFactory.ThrowIfNull(nameof(specFactory));
            _certificateIdValidator = certificateIdValidator.ThrowIfNull(nameof(certificateIdValidator));
            _machineTimeProvider = machineTimeProvider.ThrowIfNull(nameof(machineTimeProvider));
        }
    }
}
