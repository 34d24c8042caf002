/*
 * Copies a device location's building, floor and room into a certificate persistence model, either
 * a new one or one the caller supplies. The one-argument overload forwards to the two-argument one
 * with an empty model, so the null checks and the copying live in one place. The result comes back
 * as an already-completed task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Mappings
{
    public class DeviceLocationToDataModelMapping : IAsyncTypeMapper<DeviceLocationInfo, CertificateDataModel>
    {
        public Task<CertificateDataModel> MapAsync(DeviceLocationInfo source, CancellationToken cancellationToken)
        {
            return MapAsync(source, new CertificateDataModel(), cancellationToken);
        }

        public Task<CertificateDataModel> MapAsync(DeviceLocationInfo source, CertificateDataModel initial, CancellationToken cancellationToken)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (initial == null)
            {
                throw new ArgumentNullException(nameof(initial));
            }
                
            // Only DeviceLocation is replaced, so anything already set on initial is kept. A new
            // location object is built on each call.
            initial.DeviceLocation = MapTitrationInfo(source);

            return Task.FromResult(initial);
        }

        private static DeviceLocationDataModel MapTitrationInfo(DeviceLocationInfo source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
               
            return new DeviceLocationDataModel()
            {
                Building = source.Building,
                Floor = source.Floor,
                Room = source.Room
            };
        }
    }
}
