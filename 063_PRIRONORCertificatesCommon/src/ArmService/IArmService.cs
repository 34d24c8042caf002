using System;
using System.ServiceModel;
using System.Threading.Tasks;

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
        [OperationContract] Device[] GetDevicesByCustomerIdAndModelTypes(string customerLocationNumber, string[] modelTypes, bool loadConfiguration);
        [OperationContract] Task<Device[]> GetDevicesByCustomerIdAsync(long customerId);
        [OperationContract] Customer GetCustomerById(long customerId);
        [OperationContract] Task<AssignmentContactData> ParseAssignmentContactDataAsync(string assignmentContactData);
        /// <summary>True when the token is valid for the given service tool.</summary>
        [OperationContract] bool IsTokenValid(ServiceTools serviceTool, string token);
        [OperationContract] bool IsServiceWorking();
        [OperationContract] ServiceDocumentQueue GetServiceDocumentQueue(int queueId);
        [OperationContract] ServiceDocumentQueue[] GetServiceDocumentsByType(string serviceDocumentType, string customerLocationNumber, string deviceSerialNumber, DateTime date);
        [OperationContract] ServiceDocumentType GetServiceDocumentType(string systemName);
        [OperationContract] Task SaveServiceDocumentQueueWithAlternateIdAsync(string documentId, string filePath, bool completed, bool canceled, string serviceDocumentType, ServiceTools serviceTool, long deviceId, string alternateId = null, string serviceProvider = null);
        [OperationContract] Task SaveServiceDocumentQueueWithDevicesAndAlternateIdAsync(string documentId, string filePath, bool completed, bool canceled, string serviceDocumentType, ServiceTools serviceTool, long deviceId, long[] secondaryDeviceIds, string alternateId = null, string serviceProvider = null);
        [OperationContract] void DeleteServiceDocumentQueue(string documentId);
        [OperationContract] ConfigurationWeighing[] GetModelWeighingConfigurations(string model, string manufacturer);
        [OperationContract] ModelTypeTranslation[] GetModelTypeTranslations(string languageCode);
        [OperationContract] DimensionerTypeTranslation[] GetDimensionerTypeTranslations(string languageCode);
        [OperationContract] UnitOfMeasure[] GetAllSpeedUnitsOfMeasure();
        [OperationContract] Specification GetSpecification(long deviceId, string certificate, string customerLocationNumber = null);
        [OperationContract] Specification[] GetAllSpecificationsForCertificateForCustomer(string certificate, string customerLocationNumber);
        [OperationContract] void SaveSpecification(Specification specification);
        [OperationContract] CertificateSpecData GetCertificateSpecData(string certificate);
        [OperationContract] void AddUpateCertificateSpecData(CertificateSpecData certificateSpecData);
        [OperationContract] void DeleteCertificateSpecData(string certificate);
        [OperationContract] Equipment[] GetAllEquipment();
        [OperationContract] Task<Equipment[]> GetAllEquipmentAsync();
        [OperationContract] void SaveFavoriteEquipment(Equipment[] equipment);
        /// <summary>Stores the equipment list as the settings screen edited it (a registry that does not keep equipment refuses).</summary>
        [OperationContract] void SaveEquipment(Equipment[] equipment) => throw new NotSupportedException("This device registry does not save equipment.");
        [OperationContract] CertificationCase[] GetAllCertificationCases(bool includeDeleted);
        [OperationContract] void SaveCertificationCases(CertificationCase[] certificationCases);
        [OperationContract] void SaveReportElements(ReportElementModel[] reportElements);
        [OperationContract] CalibrationAndMeasurementCapability[] GetCmcsForCustomerLocationNumber(string customerLocationNumber, string serviceProviderNumber);
        /// <summary>The best measurement capabilities of the service providers (a registry that keeps none has none).</summary>
        [OperationContract] BestMeasurementCapability[] GetAllBestMeasurementCapabilitys() => Array.Empty<BestMeasurementCapability>();
        [OperationContract] string GetDrmServiceToolElementByViewName(string userName, ServiceTools serviceTool, string viewName, string elementName);
    }
}
