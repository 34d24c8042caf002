/*
 * Writes an import aggregate into the certificate's import section, creating that section on the
 * first write and updating it in place after that.
 */
using System;
using System.Linq;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Import;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Import.Mappings
{
    public class ImportAggregateDataModelWriterMapping : DataModelWriter<CertificateDataModel, ImportAggregate>
    {
        public override void Write(CertificateDataModel certData, ImportAggregate aggregate)
        {
            // Both arguments are required, unlike the equipment writer, which skips a null
            // aggregate.
            if (certData == null)
            {
                throw new ArgumentNullException(nameof(certData));
            }
            if (aggregate == null)
            {
                throw new ArgumentNullException(nameof(aggregate));
            }

            // Reusing an existing section keeps any of its members that this method does not
            // assign.
            certData.ImportData = certData.ImportData ?? new ImportDataModel();
            certData.ImportData.CanImportCertificateValues = aggregate.CanImportCertificateValues;
            certData.ImportData.IsBalanceConnected = aggregate.IsBalanceConnected;
            // An absent import certificate id is stored as null rather than as an empty value.
            certData.ImportData.ImportCertificateId = aggregate.ImportCertificateId?.Value;
            // Serial numbers are flattened to their raw values, and the collection is rebuilt on
            // every write, so ids removed from the aggregate do not linger.
            certData.ImportData.SecondaryDeviceIds = aggregate.SecondaryDeviceIds.Select(sn => sn.Value).ToReadOnlyCollection();
        }
    }
}
