/*
 * Hands back the device collection nested in a certificate record, after guarding the record
 * itself with ThrowIfNull.
 */
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Devices;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Devices.Readers
{
    using NorreRo.Common.Domain.Titrators.Extensions;
    using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

    public sealed class DeviceCollectionDataModelReader : DataModelReader<CertificateDataModel, DeviceCollectionDataModel>
    {
        public override DeviceCollectionDataModel Read(CertificateDataModel source)
        {
            source.ThrowIfNull(nameof(source));
            return source.DeviceCollection;
        }
    }
}
