/*
 * Turns certificate storage records into the candidate objects for the certificate, its burette
 * device and its location. Each conversion first checks its source with ThrowIfNull and then
 * copies fields one for one. The certificate conversion composes the other two. A missing location
 * stays null through the null-conditional call, while the burette conversion is always invoked.
 */
using NorreRo.Common.Domain.Titrators.Devices.Candidates;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Devices;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Certificate.Extensions
{
    public static class CertificateMapExtensions
    {
        /// <summary>
        /// The candidate's Id is taken from DeviceId; the model, serial, manufacturer, asset and
        /// software fields are copied unchanged.
        /// </summary>
        public static CertificateDeviceCandidate ToCandidate(this BuretteDeviceDataModel source)
        {
            source.ThrowIfNull(nameof(source));

            return new CertificateDeviceCandidate
            {
                Id = source.DeviceId,
                ModelName = source.ModelName,
                SerialNumber = source.SerialNumber,

                Manufacturer = source.Manufacturer,
                AssetNumber = source.AssetNumber,

                SoftwareVersion = source.SoftwareVersion
            };
        }
        
        public static DeviceLocationCandidate ToCandidate(this DeviceLocationDataModel source)
        {
            source.ThrowIfNull(nameof(source));
            
            return new DeviceLocationCandidate()
            {
                Building = source.Building,
                Floor = source.Floor,
                Room = source.Room,
            };
        }
      
        public static CertificateCandidate ToCandidate(this CertificateDataModel source)
        {
            source.ThrowIfNull(nameof(source));
            
            // Location is optional and becomes null when the record has none. Burette is passed
            // straight to its ToCandidate, so a record without a burette reaches that method's
            // ThrowIfNull check.
            return new CertificateCandidate
            {
                CertificateId = source.Id,
                CertificateCode = source.CertificateCode,
                
                AssignmentContactData = source.AssignmentContactData,
                ServiceProvider = source.ServiceProvider,
                ServiceOrder = source.ServiceOrder,

                DeviceLocation = source.DeviceLocation?.ToCandidate(),
                CertificateDevice = source.Burette.ToCandidate(),
            };
        }
    }
}
