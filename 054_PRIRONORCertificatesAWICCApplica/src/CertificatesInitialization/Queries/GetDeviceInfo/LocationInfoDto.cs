/*
 * Free-text location details (building, floor, room and notes) that DeviceInfoDto exposes through
 * its Location property.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo
{
    public class LocationInfoDto
    {
        #region Public properties

        public string Building { get; set; }

        public string Floor { get; set; }

        public string Room { get; set; }

        public string LocationNotes { get; set; }

        #endregion Public properties
    }
}
