/*
 * Holds a technician's id, first and last name, company, model and service tool versions, four
 * service address lines and a date format, all as settable strings.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData
{
	public class TechnicianInfoDto
	{
		public string Id { get; set; }
		public string ModelVersion { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string ServiceToolVersion { get; set; }
		public string ServiceAddress1 { get; set; }
		public string ServiceAddress2 { get; set; }
		public string ServiceAddress3 { get; set; }
		public string ServiceAddress4 { get; set; }
		public string DateFormat { get; set; }
		public string Company { get; set; }
	}
}
