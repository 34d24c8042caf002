/*
 * Holds customer data returned by the customer service. Contact and Location start as empty
 * instances, so reading them never gives null unless null is assigned.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData
{
	public class CustomerDto
	{
		public string Id { get; set; }
		public IReadOnlyCollection<string> Names { get; set; }
		public IReadOnlyCollection<string> Addresses { get; set; }
		public CustomerContactDto Contact { get; set; } = new CustomerContactDto();
		public CustomerLocationDto Location { get; set; } = new CustomerLocationDto();
	}
}
