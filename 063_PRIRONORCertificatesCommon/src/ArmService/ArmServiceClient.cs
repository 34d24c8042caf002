using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Common.ArmService
{
    /// <summary>
    /// WCF client of the device registry service: each call goes through the channel to the endpoint.
    /// </summary>
    public class ArmServiceClient : ClientBase<IArmService>, IArmService
    {
        public ArmServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public Device GetDeviceByIdWithCustomerSugestedChanges(long deviceId) => Channel.GetDeviceByIdWithCustomerSugestedChanges(deviceId);
        public Device GetDeviceById(long deviceId) => Channel.GetDeviceById(deviceId);
        public Device[] GetDevicesByCustomerIdAndModelTypes(string customerLocationNumber, string[] modelTypes, bool loadConfiguration) => Channel.GetDevicesByCustomerIdAndModelTypes(customerLocationNumber, modelTypes, loadConfiguration);
        public Task<Device[]> GetDevicesByCustomerIdAsync(long customerId) => Channel.GetDevicesByCustomerIdAsync(customerId);
        public Customer GetCustomerById(long customerId) => Channel.GetCustomerById(customerId);
        public Task<AssignmentContactData> ParseAssignmentContactDataAsync(string assignmentContactData) => Channel.ParseAssignmentContactDataAsync(assignmentContactData);
        public bool IsTokenValid(ServiceTools serviceTool, string token) => Channel.IsTokenValid(serviceTool, token);
        public bool IsServiceWorking() => Channel.IsServiceWorking();
        public ServiceDocumentQueue GetServiceDocumentQueue(int queueId) => Channel.GetServiceDocumentQueue(queueId);
        public ServiceDocumentQueue[] GetServiceDocumentsByType(string serviceDocumentType, string customerLocationNumber, string deviceSerialNumber, DateTime date) => Channel.GetServiceDocumentsByType(serviceDocumentType, customerLocationNumber, deviceSerialNumber, date);
        public ServiceDocumentType GetServiceDocumentType(string systemName) => Channel.GetServiceDocumentType(systemName);
        public Task SaveServiceDocumentQueueWithAlternateIdAsync(string documentId, string filePath, bool completed, bool canceled, string serviceDocumentType, ServiceTools serviceTool, long deviceId, string alternateId = null, string serviceProvider = null) => Channel.SaveServiceDocumentQueueWithAlternateIdAsync(documentId, filePath, completed, canceled, serviceDocumentType, serviceTool, deviceId, alternateId, serviceProvider);
        public Task SaveServiceDocumentQueueWithDevicesAndAlternateIdAsync(string documentId, string filePath, bool completed, bool canceled, string serviceDocumentType, ServiceTools serviceTool, long deviceId, long[] secondaryDeviceIds, string alternateId = null, string serviceProvider = null) => Channel.SaveServiceDocumentQueueWithDevicesAndAlternateIdAsync(documentId, filePath, completed, canceled, serviceDocumentType, serviceTool, deviceId, secondaryDeviceIds, alternateId, serviceProvider);
        public void DeleteServiceDocumentQueue(string documentId) => Channel.DeleteServiceDocumentQueue(documentId);
        public ConfigurationWeighing[] GetModelWeighingConfigurations(string model, string manufacturer) => Channel.GetModelWeighingConfigurations(model, manufacturer);
        public ModelTypeTranslation[] GetModelTypeTranslations(string languageCode) => Channel.GetModelTypeTranslations(languageCode);
        public DimensionerTypeTranslation[] GetDimensionerTypeTranslations(string languageCode) => Channel.GetDimensionerTypeTranslations(languageCode);
        public UnitOfMeasure[] GetAllSpeedUnitsOfMeasure() => Channel.GetAllSpeedUnitsOfMeasure();
        public Specification GetSpecification(long deviceId, string certificate, string customerLocationNumber) => Channel.GetSpecification(deviceId, certificate, customerLocationNumber);
        public Specification[] GetAllSpecificationsForCertificateForCustomer(string certificate, string customerLocationNumber) => Channel.GetAllSpecificationsForCertificateForCustomer(certificate, customerLocationNumber);
        public void SaveSpecification(Specification specification) => Channel.SaveSpecification(specification);
        public CertificateSpecData GetCertificateSpecData(string certificate) => Channel.GetCertificateSpecData(certificate);
        public void AddUpateCertificateSpecData(CertificateSpecData certificateSpecData) => Channel.AddUpateCertificateSpecData(certificateSpecData);
        public void DeleteCertificateSpecData(string certificate) => Channel.DeleteCertificateSpecData(certificate);
        public Equipment[] GetAllEquipment() => Channel.GetAllEquipment();
        public Task<Equipment[]> GetAllEquipmentAsync() => Channel.GetAllEquipmentAsync();
        public void SaveFavoriteEquipment(Equipment[] equipment) => Channel.SaveFavoriteEquipment(equipment);
        public void SaveEquipment(Equipment[] equipment) => Channel.SaveEquipment(equipment);
        public CertificationCase[] GetAllCertificationCases(bool includeDeleted) => Channel.GetAllCertificationCases(includeDeleted);
        public void SaveCertificationCases(CertificationCase[] certificationCases) => Channel.SaveCertificationCases(certificationCases);
        public void SaveReportElements(ReportElementModel[] reportElements) => Channel.SaveReportElements(reportElements);
        public CalibrationAndMeasurementCapability[] GetCmcsForCustomerLocationNumber(string customerLocationNumber, string serviceProviderNumber) => Channel.GetCmcsForCustomerLocationNumber(customerLocationNumber, serviceProviderNumber);
        public string GetDrmServiceToolElementByViewName(string userName, ServiceTools serviceTool, string viewName, string elementName) => Channel.GetDrmServiceToolElementByViewName(userName, serviceTool, viewName, elementName);
    }
}
