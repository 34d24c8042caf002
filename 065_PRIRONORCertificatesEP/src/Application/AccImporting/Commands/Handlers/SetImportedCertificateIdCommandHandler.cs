/*
 * Links the current certificate to an imported certificate id and, when an id is given, loads
 * weight sets and a CMV setting from the certificate data file into the certificate's available
 * weight sets. The handler loads the certificate model from the repository and then stops early in
 * three cases: the id is unchanged, the tests model returns false from SetImportedCertificateId,
 * or the new id is null. Only after these checks is the data file read. The weight sets are then
 * stored before the CMV setting is applied.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.EP.Services.AccImport.Weightsets;

namespace PRIRONOR.Certificates.EP.Application.AccImporting.Commands.Handlers
{
	public class SetImportedCertificateIdCommandHandler : AsyncRequestHandler<global::NorreRo.Common.Application.ImportCertificate.Commands.SetImportedCertificateIdCommand>
	{
		private readonly ICertificateRepository _certificateRepository;
		private readonly IServiceDocumentWeightSetReadService _serviceDocumentWeightSetReadService;

		public SetImportedCertificateIdCommandHandler(ICertificateRepository certificateRepository, IServiceDocumentWeightSetReadService serviceDocumentWeightSetReadService)
		{
			_certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
			_serviceDocumentWeightSetReadService = serviceDocumentWeightSetReadService ?? throw new ArgumentNullException(nameof(serviceDocumentWeightSetReadService));
		}

		protected override async Task Handle(global::NorreRo.Common.Application.ImportCertificate.Commands.SetImportedCertificateIdCommand request, CancellationToken cancellationToken)
		{
			if (request is null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			// ConfigureAwait(true) resumes each continuation on the captured synchronization
			// context, unlike the query handlers, which use false.
			var certificate = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(true);

			// An unchanged id, including both values being null, leaves everything as it is, so no
			// weight sets are reloaded.
			if (certificate.Tests.ImportedCertificateId == request.ImportedCertificateId)
			{
				return;
			}

			// A false return ends the handler before the data file is read. An import therefore
			// happens only when the tests model accepted the new id.
			if (!await certificate.Tests.SetImportedCertificateId(request.ImportedCertificateId, clearImportedWeightSets: true, cancellationToken).ConfigureAwait(true))
			{
				return;
			}

			// A null id stops here, after the call above ran with clearImportedWeightSets set to
			// true. The validator requires a file path only when an id is present.
			if (request.ImportedCertificateId == null)
			{
				return;
			}

			// Item1 holds the weight sets and Item2 holds the value later passed to
			// SetUseCmvAsync.
			var import = _serviceDocumentWeightSetReadService.ImportWeightsetsNormalizedFromDocument(request.CertificateDataFilePath);

			// Weight sets are applied before the CMV setting, and not marked used here.
			await certificate.Tests.AvailableWeightSets.SetImportedWeightSets(import.Item1, used: false, cancellationToken).ConfigureAwait(true);
			
			await certificate.Tests.AvailableWeightSets.SetUseCmvAsync(import.Item2, cancellationToken).ConfigureAwait(true);
		}
	}
}
