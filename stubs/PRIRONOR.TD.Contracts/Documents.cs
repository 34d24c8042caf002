// Stand-in for the PRIRONOR.TD.Contracts library, not served by any registry: the document
// repository service contract and its data that the program calls. The server is not here; an
// in-process stand-in implements the interface.
using System;

namespace PRIRONOR.TD.Contracts.Documents
{
    /// <summary>The certificate documents the service tool saved: queried by code, device and state.</summary>
    public interface IServiceDocumentRepositoryService
    {
        QueryCertificateDocumentsResponse QueryServiceDocuments(QueryCertificateDocumentsRequest request);
        CertificateDocumentInfo GetDocumentInfo(string certificateId);
    }

    [Flags]
    public enum ServiceDocumentStatuses
    {
        None = 0,
        Finished = 1,
        Cancelled = 2,
        Suspended = 4
    }

    public enum ServiceDocumentStatus
    {
        Suspended,
        Finished,
        Cancelled
    }

    /// <summary>Documents of the given codes and device; null criteria do not filter.</summary>
    public class QueryCertificateDocumentsRequest
    {
        public string[] CertficateCodes { get; set; }
        public long? DeviceId { get; set; }
        public bool? Printed { get; set; }
        public DateTime? ModifiedDateFrom { get; set; }
        public DateTime? ModifiedDateTo { get; set; }
        public ServiceDocumentStatuses Status { get; set; }
    }

    public class QueryCertificateDocumentsResponse
    {
        public CertificateDocumentInfo[] Documents { get; set; } = new CertificateDocumentInfo[0];
    }

    public class CertificateDocumentInfo
    {
        public string CertificateId { get; set; }
        public ServiceDocumentStatus Status { get; set; }
        public DateTime ModifiedDate { get; set; }
        public CertificateDocumentFilesInfo FilesInfo { get; set; }
        public ServiceDocumentDeviceInfo DeviceInfo { get; set; }
        public ServiceDocumentCustomerInfo CustomerInfo { get; set; }
        public ServiceDocumentDeviceInfo[] SecondaryDevices { get; set; }
    }

    public class CertificateDocumentFilesInfo
    {
        public string MainDataFilePath { get; set; }
        /// <summary>The generated report; null until the certificate was printed.</summary>
        public string ReportFilePath { get; set; }
    }

    public class ServiceDocumentDeviceInfo
    {
        public long Id { get; set; }
        public string ModelName { get; set; }
        public string ModelType { get; set; }
        public string SerialNumber { get; set; }
    }

    public class ServiceDocumentCustomerInfo
    {
        public string LocationNumber { get; set; }
        public string Name { get; set; }
    }
}
