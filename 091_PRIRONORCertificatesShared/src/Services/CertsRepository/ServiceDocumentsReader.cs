/*
 * Turns a certificate repository query into a document request, calls the document repository
 * service synchronously, and maps each returned document into a CertificateRepoInfo. Nested file,
 * device and customer data are mapped with the null-tolerant Map extensions. The per-document
 * results are folded into one validation result that holds a linked list, and this is returned as
 * an already completed task.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PRIRONOR.TD.Contracts.Documents;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.Shared.Services.CertsRepository {
	public class ServiceDocumentsReader : IServiceDocumentsReader {
		private readonly IServiceDocumentRepositoryService _documentRepositoryService;
		private readonly ICertificateIdFactory _certificateIdFactory;

		public ServiceDocumentsReader (
			IServiceDocumentRepositoryService documentRepositoryService,
			ICertificateIdFactory certificateIdFactory
		) {
			_documentRepositoryService = documentRepositoryService ?? throw new ArgumentNullException (nameof (documentRepositoryService));
			_certificateIdFactory = certificateIdFactory ?? throw new ArgumentNullException (nameof (certificateIdFactory));
		}

		public Task<Result<ICollection<CertificateRepoInfo>, IValidationState>> QueryCertificateRepository (
			CertificateRepositoryQuery query,
			CancellationToken cancellationToken
		) {
			if (query == null) {
				throw new ArgumentNullException (nameof (query));
			}

			var request = new QueryCertificateDocumentsRequest {
				CertficateCodes = query.CertificateCodes.ToArray (),
				DeviceId = query.DeviceId,
				Printed = query.Generated,
				ModifiedDateFrom = query.Modified?.Begin,
				ModifiedDateTo = query.Modified?.End,
				Status = ServiceDocumentStatuses.None
			};

			// Status flags are ORed together. With the query defaults (Finished and Suspended
			// true, Cancelled false), the request asks for Finished | Suspended.
			var requestStatus = request.Status;

			if (query.Finished) {
				requestStatus |= ServiceDocumentStatuses.Finished;
			}
			if (query.Cancelled) {
				requestStatus |= ServiceDocumentStatuses.Cancelled;
			}
			if (query.Suspended) {
				requestStatus |= ServiceDocumentStatuses.Suspended;
			}

			request.Status = requestStatus;

			var response = _documentRepositoryService.QueryServiceDocuments (request);

			var certificates = response
				.Documents
				.Select (info => ValidationStateBuilder.Pure (new CertificateRepoInfo {
					CertificateId = info.CertificateId,
					Finished = info.Status == ServiceDocumentStatus.Finished,
					Generated = !string.IsNullOrEmpty (info.FilesInfo?.ReportFilePath),
					TimestampUtc = info.ModifiedDate,
					FilePaths = info
						.FilesInfo
						.Map (),
					Device = info
						.DeviceInfo
						.Map (),
					Customer = info
						.CustomerInfo
						.Map (),
					SecondaryDevices = info
						.SecondaryDevices
						.Map ()
				}));

			// The fold starts from an empty list wrapped in Pure and appends each certificate in
			// document order. The final Map exposes the list as ICollection.
			var result = ValidationStateBuilder
				.Fold<CertificateRepoInfo, LinkedList<CertificateRepoInfo>> (
					certificates,
					LinkedList.Append,
					ValidationStateBuilder.Pure<LinkedList<CertificateRepoInfo>> ())
				.Map (list => list as ICollection<CertificateRepoInfo>);

			// All work is done before this point, so the returned task is already complete.
			return Task.FromResult (result);
		}
	}
}
