/*
 * Writes a device location value onto a certificate record, setting only its DeviceLocation and
 * leaving every other field of the record as it was.
 */
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Certificate.Mappings
{
    public class DeviceLocationToDataModelMapping : IAsyncTypeMapper<DeviceLocationInfo, CertificateDataModel>
    {
        public Task<CertificateDataModel> MapAsync(DeviceLocationInfo source, CancellationToken cancellationToken)
        {
            // Without a target record a blank one is made, so the result then carries nothing but
            // the location.
            return this.MapAsync(source, new CertificateDataModel(), cancellationToken);
        }

        public Task<CertificateDataModel> MapAsync(DeviceLocationInfo source, CertificateDataModel initial, CancellationToken cancellationToken)
        {
            source.ThrowIfNull(nameof(source));
            initial.ThrowIfNull(nameof(initial));

            // A new location object is assigned on each call, so the previous location object is
            // swapped out, not edited.
            initial.DeviceLocation = MapDeviceLocation(source);

            // The work is synchronous, and the cancellation token is never read.
            return Task.FromResult(initial);
        }

        private static DeviceLocationDataModel MapDeviceLocation(DeviceLocationInfo source)
        {
            source.ThrowIfNull(nameof(source));
            return new DeviceLocationDataModel
            {
                Building = source.Building,
                Floor = source.Floor,
                Room = source.Room
            };
        }
    }
}
