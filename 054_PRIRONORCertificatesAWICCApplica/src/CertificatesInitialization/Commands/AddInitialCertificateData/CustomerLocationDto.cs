/*
 * Holds the customer's city, state or province, postal code and country as plain strings.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData
{
	public class CustomerLocationDto
	{
		public string City { get; set; }
		public string StateProvince { get; set; }
		public string PostalCode { get; set; }
		public string Country { get; set; }
	}
}
