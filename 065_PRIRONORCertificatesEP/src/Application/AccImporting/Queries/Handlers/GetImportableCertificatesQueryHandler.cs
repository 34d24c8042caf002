/*
 * Answers the importable-certificates query. It builds a repository query filtered on modification
 * date from the request's ModifiedFrom and hands it to the import query service. The service
 * result's Value is copied into an array, which converts implicitly into a successful Result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.Shared.Domain;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using PRIRONOR.Certificates.Shared.Services.CertsRepository;
using System.Linq;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.EP.Application.AccImporting.Queries.Handlers
{
	public class GetImportableCertificatesQueryHandler : IRequestHandler<global::NorreRo.Common.Application.CertificatesImport.Queries.GetImportableCertificatesQuery, Result<IReadOnlyCollection<CertificateImportSummary>, IValidationState>>
	{
		private readonly ICertificateImportQueryService _certificateImportQueryService;

		public GetImportableCertificatesQueryHandler(ICertificateImportQueryService certificateImportQueryService)
		{
			_certificateImportQueryService = certificateImportQueryService ?? throw new ArgumentNullException(nameof(certificateImportQueryService));
		}

		public async Task<Result<IReadOnlyCollection<CertificateImportSummary>, IValidationState>> Handle(global::NorreRo.Common.Application.CertificatesImport.Queries.GetImportableCertificatesQuery request, CancellationToken cancellationToken)
		{
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			// DateRange.From builds the modification range from ModifiedFrom alone.
			var repositoryQuery = new CertificateRepositoryQuery { Modified = DateRange.From(request.ModifiedFrom) };

			var result = await _certificateImportQueryService.QueryCertificatesAsync(repositoryQuery, cancellationToken).ConfigureAwait(false);

			// ToArray materializes the sequence once, so the returned collection is not
			// re-evaluated lazily. The array then converts implicitly to the success side of the
			// Result.
			return result.Value.ToArray();
		}
	}
}
