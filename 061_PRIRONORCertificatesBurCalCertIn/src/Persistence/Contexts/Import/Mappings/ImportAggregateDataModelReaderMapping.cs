/*
 * Reads the import section out of a certificate data model for the import mappings to work on.
 */
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Import;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Import.Mappings
{
    public class ImportAggregateDataModelReaderMapping : DataModelReader<CertificateDataModel, ImportDataModel>
    {
        public override ImportDataModel Read(CertificateDataModel source)
        {
            // A null certificate throws NullReferenceException here, and a certificate with no
            // import section yields null.
            return source.ImportData;
        }
    }
}
