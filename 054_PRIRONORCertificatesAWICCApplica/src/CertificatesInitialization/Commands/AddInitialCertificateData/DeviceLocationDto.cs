/*
 * Holds where a device sits: building, floor, room and free-text notes.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData
{
	public class DeviceLocationDto
	{
		public string Building { get; set; }
		public string Floor { get; set; }
		public string Room { get; set; }
		public string LocationNotes { get; set; }
	}
}
