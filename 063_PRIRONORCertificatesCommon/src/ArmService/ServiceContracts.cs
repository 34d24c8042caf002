using System;
using System.Runtime.Serialization;

namespace PRIRONOR.Certificates.Common.ArmService
{
    /// <summary>
    /// A certificate document saved in the service's document queue.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class ServiceDocumentQueue
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public string DocumentId { get; set; }
        [DataMember] public long DeviceId { get; set; }
        [DataMember] public string Status { get; set; }
        [DataMember] public string FilePath { get; set; }
        [DataMember] public ServiceDocumentType ServiceDocumentType { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class ServiceDocumentType
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public string SystemName { get; set; }
        [DataMember] public string Name { get; set; }
    }

    /// <summary>
    /// Specification data saved per certificate code (not per device), as XML text.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class CertificateSpecData
    {
        [DataMember] public long Id { get; set; }
        [DataMember] public string Certificate { get; set; }
        [DataMember] public string Data { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class CertificationCase
    {
        [DataMember] public long Id { get; set; }
        [DataMember] public string CaseNumber { get; set; }
        [DataMember] public bool IsDefault { get; set; }
        [DataMember] public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// One reported value of a certificate: area, group and field with its value.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class ReportElementModel
    {
        [DataMember] public string AreaCode { get; set; }
        [DataMember] public string AreaName { get; set; }
        [DataMember] public string GroupCode { get; set; }
        [DataMember] public string GroupName { get; set; }
        [DataMember] public string FieldCode { get; set; }
        [DataMember] public string FieldName { get; set; }
        [DataMember] public string FieldValue { get; set; }
        [DataMember] public string FileName { get; set; }
    }
}

namespace PRIRONOR.Certificates.Common.ArmService
{
    /// <summary>Contact data of an assignment, parsed by the service.</summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class AssignmentContactData
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public string Phone { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class ModelTypeTranslation
    {
        [DataMember] public string ModelTypeName { get; set; }
        [DataMember] public string Translation { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class DimensionerTypeTranslation
    {
        [DataMember] public string TypeName { get; set; }
        [DataMember] public string Translation { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class UnitOfMeasure
    {
        [DataMember] public long Id { get; set; }
        [DataMember] public string Name { get; set; }
    }
}
