/*
 * Rebuilds a certificate aggregate from its stored record. The record is turned into a candidate
 * and passed to the aggregate's Create, together with the id validator, specification factory and
 * machine time provider held by this reader. The memo and remarks are then applied only when
 * stored, each through the aggregate's own setter rather than copied in.
 */
using Castle.Core.Logging;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Certificate.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Customer.Readers
{
    public class CertificateDataModelReadMapper :
        DataModelReader<CertificateDataModel, BurCalCertCertificateAggregate>
    {
        private readonly ILogger _logger;
        private readonly ISpecificationFactory _specFactory;
        private readonly ICertificateIdValidator _certificateIdValidator;
        private readonly IMachineTimeProvider _machineTimeProvider;

        public CertificateDataModelReadMapper(ILogger logger, ISpecificationFactory specFactory, ICertificateIdValidator certificateIdValidator, IMachineTimeProvider machineTimeProvider)
        {
            _logger = logger.ThrowIfNull(nameof(logger));
            _specFactory = specFactory.ThrowIfNull(nameof(specFactory));
            _certificateIdValidator = certificateIdValidator.ThrowIfNull(nameof(certificateIdValidator));
            _machineTimeProvider = machineTimeProvider.ThrowIfNull(nameof(machineTimeProvider));
        }

        /// <summary>
        /// Builds the certificate again from its stored candidate and memo; a record the
        /// specifications reject surfaces as an exception.
        /// </summary>
        public override BurCalCertCertificateAggregate Read(CertificateDataModel source)
        {
            source.ThrowIfNull(nameof(source));

            // The memo and remarks steps are reached only after Create has produced a certificate.
            var certificate = BurCalCertCertificateAggregate.Create(source.ToCandidate(), _certificateIdValidator, _specFactory, _machineTimeProvider).Value;
            if (source.Memo is not null)
            {
                // Only a null memo skips this step; any other stored string, including an empty
                // one, is passed to SetMemo.
                _ = certificate.SetMemo(new MemoCandidate { InternalMemo = source.Memo }).Value;
            }

            // The final screen's remarks, which the remarks write mapper stores with the record.
            if (source.Remarks is not null)
            {
                // As with the memo, a null Remarks skips the step and leaves the certificate's
                // remarks as Create set them.
                _ = certificate.SetRemarks(new RemarksCandidate { Remarks = source.Remarks }).Value;
            }

            return certificate;
        }
    }
}
