// Stand-in for the document repository server (not available here): documents.xml in the data
// folder lists the stored certificate documents; queries filter that list.
using System;
using System.Linq;
using PRIRONOR.TD.Contracts.Documents;

namespace PRIRONOR.TD.Contracts.Clients.StandIns
{
    public class DocumentRepositoryStandIn : IServiceDocumentRepositoryService
    {
        private readonly DataFolder _folder;

        public DocumentRepositoryStandIn() : this(DataFolder.FromSettings()) { }

        public DocumentRepositoryStandIn(DataFolder folder)
        {
            _folder = folder ?? throw new ArgumentNullException(nameof(folder));
        }

        private CertificateDocumentInfo[] Documents() => _folder.ReadList<CertificateDocumentInfo>("documents.xml", "Documents");

        public QueryCertificateDocumentsResponse QueryServiceDocuments(QueryCertificateDocumentsRequest request)
        {
            var documents = Documents().Where(d =>
                (request.CertficateCodes == null || request.CertficateCodes.Any(c => d.CertificateId.EndsWith(c, StringComparison.OrdinalIgnoreCase)))
                && (request.DeviceId == null || d.DeviceInfo?.Id == request.DeviceId)
                && (request.Printed == null || (d.FilesInfo?.ReportFilePath != null) == request.Printed)
                && (request.ModifiedDateFrom == null || d.ModifiedDate >= request.ModifiedDateFrom)
                && (request.ModifiedDateTo == null || d.ModifiedDate <= request.ModifiedDateTo)
                && (request.Status == ServiceDocumentStatuses.None || request.Status.HasFlag(ToFlag(d.Status))));
            return new QueryCertificateDocumentsResponse { Documents = documents.ToArray() };
        }

        public CertificateDocumentInfo GetDocumentInfo(string certificateId) =>
            Documents().FirstOrDefault(d => string.Equals(d.CertificateId, certificateId, StringComparison.OrdinalIgnoreCase));

        private static ServiceDocumentStatuses ToFlag(ServiceDocumentStatus status) =>
            status switch
            {
                ServiceDocumentStatus.Finished => ServiceDocumentStatuses.Finished,
                ServiceDocumentStatus.Cancelled => ServiceDocumentStatuses.Cancelled,
                _ => ServiceDocumentStatuses.Suspended
            };
    }
}
