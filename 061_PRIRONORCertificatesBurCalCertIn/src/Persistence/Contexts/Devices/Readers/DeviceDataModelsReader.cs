/*
 * Reads the stored device list straight from the certificate record. The null-conditional gives
 * null when the record has no device collection.
 */
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Devices;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Devices.Readers
{
    using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

    public sealed class DeviceDataModelsReader : DataModelReader<CertificateDataModel, ReadOnlyCollection<DeviceDataModel>>
    {
        public override ReadOnlyCollection<DeviceDataModel> Read(CertificateDataModel source)
        {
            return source.DeviceCollection?.Devices;
        }
    }
}
