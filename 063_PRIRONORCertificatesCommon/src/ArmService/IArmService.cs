using System.ServiceModel;

namespace PRIRONOR.Certificates.Common.ArmService
{
    /// <summary>
    /// The device registry service: devices with their customers, test equipment, specification
    /// data, saved certificate documents and the sign-in token check.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", Name = "IArmService")]
    public interface IArmService
    {
        /// <summary>The device with the customer changes suggested for it, or null when unknown.</summary>
        [OperationContract] Device GetDeviceByIdWithCustomerSugestedChanges(long deviceId);
        [OperationContract] Device GetDeviceById(long deviceId);
        /// <summary>True when the token is valid for the given service tool.</summary>
        [OperationContract] bool IsTokenValid(ServiceTools serviceTool, string token);
        [OperationContract] bool IsServiceWorking();
        [OperationContract] ServiceDocumentQueue GetServiceDocumentQueue(int queueId);
        [OperationContract] ConfigurationWeighing[] GetModelWeighingConfigurations(string model, string manufacturer);
        [OperationContract] Specification GetSpecification(long deviceId, string certificate, string customerLocationNumber);
        [OperationContract] void SaveSpecification(Specification specification);
        [OperationContract] CertificateSpecData GetCertificateSpecData(string certificate);
        [OperationContract] void AddUpateCertificateSpecData(CertificateSpecData certificateSpecData);
        [OperationContract] void DeleteCertificateSpecData(string certificate);
        [OperationContract] Equipment[] GetAllEquipment();
        [OperationContract] void SaveFavoriteEquipment(Equipment[] equipment);
        [OperationContract] CertificationCase[] GetAllCertificationCases(bool includeDeleted);
        [OperationContract] void SaveCertificationCases(CertificationCase[] certificationCases);
        [OperationContract] void SaveReportElements(ReportElementModel[] reportElements);
        [OperationContract] CalibrationAndMeasurementCapability[] GetCmcsForCustomerLocationNumber(string customerLocationNumber, string serviceProviderNumber);
        [OperationContract] string GetDrmServiceToolElementByViewName(string userName, ServiceTools serviceTool, string viewName, string elementName);
    }
}
