/*
 * Disposable lookup that returns a customer DTO for a string customer id.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services
{
	public interface ICustomerService : IDisposable
	{
		CustomerDto GetCustomer(string customerId);
	}
}
