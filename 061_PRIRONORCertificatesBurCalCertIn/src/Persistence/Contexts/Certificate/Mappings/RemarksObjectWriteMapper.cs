/*
 * Replaces the certificate record's Remarks with the remarks object's Value on every write,
 * overwriting whatever was stored before with whatever the object holds.
 */
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Certificate.Mappings
{
    public sealed class RemarksObjectWriteMapper : DataModelWriter<CertificateDataModel, RemarksObject>
    {
        public override void Write(CertificateDataModel certData, RemarksObject remarks)
        {
            certData.Remarks = remarks.Value;
        }
    }
}
