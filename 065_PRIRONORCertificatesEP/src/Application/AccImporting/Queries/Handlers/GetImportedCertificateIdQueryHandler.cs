/*
 * Returns the certificate's imported certificate id inside a Lockable, along with a flag showing
 * whether the tests already hold an AsFound or an AsLeft result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using MediatR;

namespace PRIRONOR.Certificates.EP.Application.AccImporting.Queries.Handlers
{
	public class GetImportedCertificateIdQueryHandler : IRequestHandler<global::NorreRo.Common.Application.CertificatesImport.Queries.GetImportedCertificateIdQuery, Result<Lockable<string>, IValidationState>>
	{
		private readonly ICertificateRepository _certificateRepository;

		public GetImportedCertificateIdQueryHandler(ICertificateRepository certificateRepository)
		{
			_certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
		}

		public async Task<Result<Lockable<string>, IValidationState>> Handle(global::NorreRo.Common.Application.CertificatesImport.Queries.GetImportedCertificateIdQuery request, CancellationToken cancellationToken)
		{
			var cert = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);
			// Example: AsFound set and AsLeft null gives a flag of true. Both null gives false.
			// The id itself may be null.
			return new Lockable<string>(cert.Tests.ImportedCertificateId, cert.Tests.AsFound != null || cert.Tests.AsLeft != null);
		}
	}
}
