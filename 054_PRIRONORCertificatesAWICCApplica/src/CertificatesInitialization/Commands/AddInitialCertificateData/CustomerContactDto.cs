/*
 * Holds the customer's contact details as plain strings, including a service order number.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData
{
	public class CustomerContactDto
	{
		public string Email { get; set; }
		public string ContactName { get; set; }
		public string Phone { get; set; }
		public string ServiceOrderNo { get; set; }
	}
}
