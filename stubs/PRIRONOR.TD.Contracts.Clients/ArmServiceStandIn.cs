// Stand-in for the device registry server behind IArmService (not available here): an in-process
// service over the files of the data folder. devices.xml and customers.xml list the devices and
// customers, tokens.txt lists "<tool> <token>" per line, documentTypes.xml and queue.xml hold the
// service document types and the saved document queue, equipment.xml the equipment (and its favourites), certificationCases.xml the
// certification cases, reportElements.xml the report elements collected from each certificate, certificateSpecData.xml each certificate's specification data and
// weighingConfigurations_<manufacturer>_<model>.xml a model's weighing configurations, cmcs_<customer location>.xml a
// location's calibration and measurement capabilities, modelTypeTranslations_<language>.xml and
// dimensionerTypeTranslations_<language>.xml the type names' translations; a view's rights elements are read
// from drm.txt as the utilities stand-in reads a view's attributes. The speed units, which the folder does not
// keep, are read from speedUnitsOfMeasure.xml shipped beside this assembly. Assignment contact data is read as
// the contact's XML (<AssignmentContactData><Name/><Email/><Phone/></AssignmentContactData>).
// ArmServiceStandInClientFactory hands this stand-in out as the registry's client.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.ServiceModel.Channels;
using System.Xml.Serialization;
using Castle.Core.Logging;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.StandIns
{
    public class ArmServiceStandIn : IArmService
    {
        private readonly DataFolder _folder;

        public ArmServiceStandIn() : this(DataFolder.FromSettings()) { }

        public ArmServiceStandIn(DataFolder folder)
        {
            _folder = folder ?? throw new ArgumentNullException(nameof(folder));
        }

        private Device[] Devices() => _folder.ReadList<Device>("devices.xml", "Devices");
        private Customer[] Customers() => _folder.ReadList<Customer>("customers.xml", "Customers");
        private ServiceDocumentQueue[] Queue() => _folder.ReadList<ServiceDocumentQueue>("queue.xml", "ServiceDocumentQueues");
        private Specification[] Specifications() => _folder.ReadList<Specification>("specifications.xml", "Specifications");
        private CertificateSpecData[] CertificateSpecData() => _folder.ReadList<CertificateSpecData>("certificateSpecData.xml", "CertificateSpecData");
        private ServiceDocumentType[] DocumentTypes() => _folder.ReadList<ServiceDocumentType>("documentTypes.xml", "ServiceDocumentTypes");

        private Device WithCustomer(Device device)
        {
            if (device != null)
                device.Customer = Customers().FirstOrDefault(c => c.Id == device.CustomerId);
            return device;
        }

        public Device GetDeviceByIdWithCustomerSugestedChanges(long deviceId) => WithCustomer(Devices().FirstOrDefault(d => d.Id == deviceId));

        public Device GetDeviceById(long deviceId)
        {
            var device = WithCustomer(Devices().FirstOrDefault(d => d.Id == deviceId));
            if (device?.Customer != null) device.Customer.ProposedChange = null;
            return device;
        }

        public Device[] GetDevicesByCustomerIdAndModelTypes(string customerLocationNumber, string[] modelTypes, bool loadConfiguration)
        {
            var customerIds = Customers().Where(c => c.LocationNumber == customerLocationNumber).Select(c => c.Id).ToArray();
            return Devices().Where(d => customerIds.Contains(d.CustomerId) && (modelTypes == null || modelTypes.Contains(d.ModelType)))
                .Select(d => { if (!loadConfiguration) d.DeviceConfigurationWeighingData = null; return WithCustomer(d); }).ToArray();
        }

        public Task<Device[]> GetDevicesByCustomerIdAsync(long customerId) =>
            Task.FromResult(Devices().Where(d => d.CustomerId == customerId).Select(WithCustomer).ToArray());

        public Customer GetCustomerById(long customerId) => Customers().FirstOrDefault(c => c.Id == customerId);

        public bool IsTokenValid(ServiceTools serviceTool, string token)
        {
            var file = _folder.File("tokens.txt");
            if (string.IsNullOrEmpty(token) || !File.Exists(file)) return false;
            return File.ReadAllLines(file)
                .Select(l => l.Split((char[]) null, StringSplitOptions.RemoveEmptyEntries))
                .Any(p => p.Length == 2 && string.Equals(p[0], serviceTool.ToString(), StringComparison.OrdinalIgnoreCase) && p[1] == token);
        }

        public bool IsServiceWorking() => Directory.Exists(_folder.Path);

        public ServiceDocumentQueue GetServiceDocumentQueue(int queueId) => Queue().FirstOrDefault(q => q.Id == queueId);

        public ServiceDocumentQueue[] GetServiceDocumentsByType(string serviceDocumentType, string customerLocationNumber, string deviceSerialNumber, DateTime date)
        {
            var devices = Devices().Where(d => d.SerialNumber == deviceSerialNumber && Customers().Any(c => c.Id == d.CustomerId && c.LocationNumber == customerLocationNumber))
                .Select(d => d.Id).ToArray();
            return Queue().Where(q => q.ServiceDocumentType?.SystemName == serviceDocumentType && devices.Contains(q.DeviceId)).ToArray();
        }

        public ServiceDocumentType GetServiceDocumentType(string systemName) =>
            DocumentTypes().FirstOrDefault(t => string.Equals(t.SystemName, systemName, StringComparison.OrdinalIgnoreCase));

        /// <summary>A document saved neither completed nor cancelled is suspended: it can be resumed.</summary>
        public Task SaveServiceDocumentQueueWithAlternateIdAsync(string documentId, string filePath, bool completed, bool canceled, string serviceDocumentType, ServiceTools serviceTool, long deviceId, string alternateId, string serviceProvider)
        {
            var queue = Queue().Where(q => q.DocumentId != documentId).ToList();
            queue.Add(new ServiceDocumentQueue
            {
                Id = Queue().FirstOrDefault(q => q.DocumentId == documentId)?.Id ?? (queue.Count == 0 ? 1 : queue.Max(q => q.Id) + 1),
                DocumentId = documentId,
                DeviceId = deviceId,
                FilePath = filePath,
                Status = completed ? "Completed" : canceled ? "Canceled" : "Suspended",
                ServiceDocumentType = GetServiceDocumentType(serviceDocumentType) ?? new ServiceDocumentType { SystemName = serviceDocumentType }
            });
            _folder.WriteList("queue.xml", "ServiceDocumentQueues", queue.ToArray());
            return Task.CompletedTask;
        }

        public Task SaveServiceDocumentQueueWithDevicesAndAlternateIdAsync(string documentId, string filePath, bool completed, bool canceled, string serviceDocumentType, ServiceTools serviceTool, long deviceId, long[] secondaryDeviceIds, string alternateId, string serviceProvider) =>
            SaveServiceDocumentQueueWithAlternateIdAsync(documentId, filePath, completed, canceled, serviceDocumentType, serviceTool, deviceId, alternateId, serviceProvider);

        public void DeleteServiceDocumentQueue(string documentId) =>
            _folder.WriteList("queue.xml", "ServiceDocumentQueues", Queue().Where(q => q.DocumentId != documentId).ToArray());

        public Task<AssignmentContactData> ParseAssignmentContactDataAsync(string assignmentContactData)
        {
            using (var reader = new StringReader(assignmentContactData))
                return Task.FromResult((AssignmentContactData)new XmlSerializer(typeof(AssignmentContactData)).Deserialize(reader));
        }
        public ConfigurationWeighing[] GetModelWeighingConfigurations(string model, string manufacturer) =>
            _folder.ReadList<ConfigurationWeighing>("weighingConfigurations_" + manufacturer + "_" + model + ".xml", "ConfigurationWeighings");
        public ModelTypeTranslation[] GetModelTypeTranslations(string languageCode) =>
            _folder.ReadList<ModelTypeTranslation>("modelTypeTranslations_" + languageCode + ".xml", "ModelTypeTranslations");
        public DimensionerTypeTranslation[] GetDimensionerTypeTranslations(string languageCode) =>
            _folder.ReadList<DimensionerTypeTranslation>("dimensionerTypeTranslations_" + languageCode + ".xml", "DimensionerTypeTranslations");
        public UnitOfMeasure[] GetAllSpeedUnitsOfMeasure() =>
            new DataFolder(AppContext.BaseDirectory).ReadList<UnitOfMeasure>("speedUnitsOfMeasure.xml", "UnitsOfMeasure");
        public Specification GetSpecification(long deviceId, string certificate, string customerLocationNumber)
            => Specifications().FirstOrDefault(s => s.DeviceId == deviceId && s.Certificate == certificate);
        /// <summary>A null location number gives every location's specifications.</summary>
        public Specification[] GetAllSpecificationsForCertificateForCustomer(string certificate, string customerLocationNumber) =>
            Specifications().Where(s => s.Certificate == certificate)
                .Select(s => { s.Device = GetDeviceById(s.DeviceId); return s; })
                .Where(s => s.Device != null && (customerLocationNumber == null || s.Device.Customer?.LocationNumber == customerLocationNumber)).ToArray();
        public void SaveSpecification(Specification specification)
        {
            var stored = Specifications().Where(s => !(s.DeviceId == specification.DeviceId && s.Certificate == specification.Certificate)).ToList();
            if (specification.Id == 0) specification.Id = stored.Select(s => s.Id).DefaultIfEmpty(0).Max() + 1;
            stored.Add(specification);
            _folder.WriteList("specifications.xml", "Specifications", stored.ToArray());
        }
        public CertificateSpecData GetCertificateSpecData(string certificate) => CertificateSpecData().FirstOrDefault(d => d.Certificate == certificate);
        public void AddUpateCertificateSpecData(CertificateSpecData certificateSpecData)
        {
            var stored = CertificateSpecData().Where(d => d.Certificate != certificateSpecData.Certificate).ToList();
            if (certificateSpecData.Id == 0) certificateSpecData.Id = stored.Select(d => d.Id).DefaultIfEmpty(0).Max() + 1;
            stored.Add(certificateSpecData);
            _folder.WriteList("certificateSpecData.xml", "CertificateSpecData", stored.ToArray());
        }
        public void DeleteCertificateSpecData(string certificate) =>
            _folder.WriteList("certificateSpecData.xml", "CertificateSpecData", CertificateSpecData().Where(d => d.Certificate != certificate).ToArray());
        public Equipment[] GetAllEquipment() => _folder.ReadList<Equipment>("equipment.xml", "Equipment");
        public Task<Equipment[]> GetAllEquipmentAsync() => Task.FromResult(GetAllEquipment());
        public void SaveFavoriteEquipment(Equipment[] equipment)
        {
            var all = GetAllEquipment();
            foreach (var stored in all)
            {
                var favorite = equipment?.FirstOrDefault(e => e.Id == stored.Id);
                if (favorite != null) stored.IsFavorite = favorite.IsFavorite;
            }
            SaveEquipment(all);
        }
        public void SaveEquipment(Equipment[] equipment)
        {
            // A record saved without an id (imported, or new in the settings) is numbered after the highest held.
            equipment ??= Array.Empty<Equipment>();
            var next = equipment.Select(e => e.Id).DefaultIfEmpty(0).Max();
            foreach (var added in equipment.Where(e => e.Id == 0)) added.Id = ++next;
            _folder.WriteList("equipment.xml", "Equipment", equipment);
        }
        public CertificationCase[] GetAllCertificationCases(bool includeDeleted) =>
            _folder.ReadList<CertificationCase>("certificationCases.xml", "CertificationCases").Where(c => includeDeleted || !c.IsDeleted).ToArray();
        public void SaveCertificationCases(CertificationCase[] certificationCases) =>
            _folder.WriteList("certificationCases.xml", "CertificationCases", certificationCases ?? Array.Empty<CertificationCase>());
        public void SaveReportElements(ReportElementModel[] reportElements)
        {
            var files = reportElements.Select(e => e.FileName).Distinct().ToArray();
            var stored = _folder.ReadList<ReportElementModel>("reportElements.xml", "ReportElements").Where(e => !files.Contains(e.FileName));
            _folder.WriteList("reportElements.xml", "ReportElements", stored.Concat(reportElements).ToArray());
        }
        public CalibrationAndMeasurementCapability[] GetCmcsForCustomerLocationNumber(string customerLocationNumber, string serviceProviderNumber) =>
            _folder.ReadList<CalibrationAndMeasurementCapability>("cmcs_" + customerLocationNumber + ".xml", "CalibrationAndMeasurementCapabilities")
                .Where(c => c.ServiceProviderNumber == serviceProviderNumber).ToArray();
        public string GetDrmServiceToolElementByViewName(string userName, ServiceTools serviceTool, string viewName, string elementName) =>
            new UtilitiesServiceStandIn(_folder).GetUserAttributeFromDrm(userName, serviceTool + "|" + viewName + "|" + elementName);
    }

    /// <summary>
    /// Creates the device registry's clients: each one the in-process stand-in over the data folder
    /// (the factory the program's services take in place of the registry's WCF clients).
    /// </summary>
    public class ArmServiceStandInClientFactory : IServiceClientFactory<IArmService>
    {
        private readonly DataFolder _folder;

        public ArmServiceStandInClientFactory() : this(DataFolder.FromSettings()) { }

        public ArmServiceStandInClientFactory(DataFolder folder)
        {
            _folder = folder ?? throw new ArgumentNullException(nameof(folder));
        }

        public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

        public ILogger Logger { get; set; } = NullLogger.Instance;

        public IArmService CreateClient(Uri serviceUri, Binding binding = null) => CreateClient();

        public IArmService CreateClient() => new ArmServiceStandIn(_folder);

        public void ReleaseClient(IArmService client)
        {
        }
    }
}
