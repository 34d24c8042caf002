/*
 * Projects an import aggregate into the read model returned to query callers. It carries only the
 * balance flag, the certificate-values flag and the raw import certificate id; secondary device
 * ids are not part of the projection.
 */
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.ReadModels;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Import.Mappings
{
    public class ImportDataReadModelMapping : DataModelReader<ImportAggregate, ImportReadModel>
    {
        public override ImportReadModel Read(ImportAggregate source)
        {
            // A missing aggregate maps to a missing read model instead of throwing.
            if (source == null)
            {
                return null;
            }

            // The import certificate id becomes null when the aggregate has none.
            return new ImportReadModel
            {
                IsBalanceConnected = source.IsBalanceConnected,
                CanImportCertificateValues = source.CanImportCertificateValues,
                ImportCertificateId = source.ImportCertificateId?.Value
            };
        }
    }
}
