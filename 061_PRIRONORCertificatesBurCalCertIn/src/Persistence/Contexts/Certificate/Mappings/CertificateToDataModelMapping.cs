/*
 * Copies a certificate aggregate onto the stored certificate record. It writes either into a new
 * record or into one passed in, so fields this mapping does not set keep their stored values. Both
 * synchronous overloads end in the two-argument Map, and the asynchronous overloads wrap its
 * result without awaiting anything. The burette device is rebuilt as a new record on every call,
 * while the location is replaced only when the aggregate carries one.
 */
namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Certificate.Mappings
{
    using System.Threading.Tasks;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using PRIRONOR.Certificates.BurCalCert.Domain.Certificate;
    using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
    using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Devices;
    using PRIRONOR.TypeMapping;
    using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
    using System.Threading;

    public class CertificateToDataModelMapping :
        ITypeMapper<BurCalCertCertificateAggregate, CertificateDataModel> ,IAsyncTypeMapper<BurCalCertCertificateAggregate, CertificateDataModel>
    {
        public Task<CertificateDataModel> MapAsync(BurCalCertCertificateAggregate source, CancellationToken cancellationToken)
        {
            // The mapping is synchronous: the result is returned as an already finished task and
            // the token is not consulted.
            return this.Map(source).ToCompletedTask();
        }

        public Task<CertificateDataModel> MapAsync(BurCalCertCertificateAggregate source, CertificateDataModel initial, CancellationToken cancellationToken)
        {
            return this.Map(source, initial).ToCompletedTask();
        }

        public CertificateDataModel Map(BurCalCertCertificateAggregate source)
        {
            // The one-argument form starts from a blank record, so every field not set below keeps
            // its default.
            return this.Map(source, new CertificateDataModel());
        }

        public CertificateDataModel Map(BurCalCertCertificateAggregate source, CertificateDataModel initial)
        {
            source.ThrowIfNull(nameof(source));
            initial.ThrowIfNull(nameof(initial));
            initial.Id = source.Id.Value;
            initial.Memo = source.Memo;
            initial.CertificateCode = source.CertificateCode;
            // The state becomes two flags, each true only for its own state. Any other state
            // leaves both false, and since State holds one value the two are never true together.
            initial.Cancelled = (source.State == PRIRONOR.Certificates.Shared.Enums.CertificateState.Cancelled);
            initial.Completed = (source.State == PRIRONOR.Certificates.Shared.Enums.CertificateState.Completed);
            initial.ServiceProvider = source.ServiceProvider;
            initial.AssignmentContactData = source.AssignmentContactData;
            // A new device record is built on each call, so the device data already on the record
            // is replaced rather than merged.
            initial.Burette = MapBuretteDevice(source);
            // A location the certificate holds (one it started with, read from the device's last
            // certificate) is stored with it; without one the stored location is kept.
            initial.DeviceLocation = source.DeviceLocation == null ? initial.DeviceLocation
                : new DeviceLocationDataModel { Building = source.DeviceLocation.Building, Floor = source.DeviceLocation.Floor, Room = source.DeviceLocation.Room };
            return initial;
        }

        private static BuretteDeviceDataModel MapBuretteDevice(BurCalCertCertificateAggregate source)
        {
            return new BuretteDeviceDataModel
            {
                DeviceId = source.Device.Id.Value,
                Volume = source.Device.Volume.Value,
                SerialNumber = source.Device.SerialNumber?.Value,
                ModelName = source.Device.ModelName,
                Manufacturer = source.Device.Manufacturer,
                AssetNumber = source.Device.AssetNumber,
                SoftwareVersion = source.Device.SoftwareVersion,
            };
        }
    }
}
