using JetBrains.Annotations; // CanBeNull, NotNull
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models.CalibrationData;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteCriteriaData;
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteEnvironmentCriteriaData;
using PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData;
using PRIRONOR.Certificates.PSCR.Models.Specification;
using PRIRONOR.Certificates.PSCR.Models.TasksCompletedData;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.TypeMapping;
using Castle.Core;
using System; // Serializable
using System.Collections.Generic;
using System.Diagnostics; // DebuggerDisplay
using System.Linq;
using System.Text;
using System.Xml; // XmlWriter
using System.Xml.Serialization; // XmlAttribute
using CommonServiceLocator; // ServiceLocator

namespace PRIRONOR.Certificates.PSCR.Models
{
    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public partial class PSCRCertificate : Certificate, IPSCRCertificate
    {

        public PSCRCertificate()
        {
            InitializeUniqueOptionsToOptionsMapping();
            // The final screen marks the report performed as its single option.
            _uniqueOptionsToOptionsMapping[UniqueOption.Option1] = new[] { Options.Option1 };
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// Certificate Model Version Number.
        /// </summary>
        /// <seealso cref="Certificate.GetCertificateVersion" />
        [XmlAttribute("modelVersion", Namespace = "http://www.certificates.example/em/certificate"), NotNull]
        public string ModelVersion { get => GetCertificateVersion(); set { } }

        /// <summary>
        /// The Customer Factory.
        /// </summary>
        /// <value>The customer factory.</value>
        /// <returns>The customer factory.</returns>
        [MustWire, XmlIgnore, CanBeNull]
        public IPSCRCustomerFactory CustomerFactory { get; set; }

        /// <summary>
        /// The Device Factory.
        /// </summary>
        /// <value>The device factory.</value>
        /// <returns>The device factory.</returns>
        [MustWire, XmlIgnore, CanBeNull]
        public IPSCRDeviceFactory DeviceFactory { get; set; }

        /// <summary>
        /// The Specification Data Factory.
        /// </summary>
        /// <value>The specification data factory.</value>
        /// <returns>The specification data factory.</returns>
        [MustWire, XmlIgnore, CanBeNull]
        public IPSCRSpecificationDataFactory SpecificationDataFactory { get; set; }

        /// <summary>
        /// The Type Mapper class for mapping models of different types.
        /// </summary>
        /// <value>The mapper.</value>
        [XmlIgnore]
        public ITypeMapper Mapper { get; set; }

        #region Model

        /// <summary>
        /// The certificate's specification.
        /// </summary>
        /// <value>The specification.</value>
        /// <returns>The specification.</returns>
        [WireDescendants, DoNotWire, XmlIgnore, CanBeNull]
        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public PSCRSpecificationData Specification { get; private set; }

        /// <summary>
        /// The Customer.
        /// </summary>
        /// <value>The customer.</value>
        [WireDescendants, DoNotWire, CanBeNull]
        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public PSCRCustomer Customer { get; set; }

        /// <summary>
        /// The Device.
        /// </summary>
        /// <value>The device.</value>
        [WireDescendants, DoNotWire, CanBeNull]
        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public PSCRDevice Device { get; set; }

        /// <summary>
        /// The System Definition data.
        /// </summary>
        /// <value>The system definition data.</value>
        /// <returns>The system definition data.</returns>
        [DoNotWire, CanBeNull]
        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public SystemDefinitionDataBase SystemDefinitionData { get; set; }

        /// <summary>
        /// The Installation Site Qualification data.
        /// </summary>
        /// <value>The site qualification data.</value>
        /// <returns>The site qualification data.</returns>
        [DoNotWire, CanBeNull]
        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public SiteQualificationData SiteQualificationData { get; set; }

        /// <summary>
        /// The Tasks Completed data.
        /// </summary>
        /// <value>The tasks completed data.</value>
        /// <returns>The tasks completed data.</returns>
        [DoNotWire, CanBeNull]
        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public TasksCompletedDataBase TasksCompletedData { get; set; }
        /// <summary>
        /// The calibration data.
        /// </summary>
        /// <value>The calibration data.</value>
        /// <returns>The calibration data.</returns>
        [DoNotWire, CanBeNull]
        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public CalibrationDataBase CalibrationData { get; set; }

        /// <summary>
        /// The report date.
        /// </summary>
        /// <value>The report date.</value>
        /// <returns>The report date.</returns>
        [CanBeNull]
        public DateTime? ReportDate { get; set; }

        #endregion

        /// <summary>
        /// Saves the specification.
        /// </summary>
        public void SaveSpecification()
        {
            // Store the Certificate Configuration Data from the Model in the Specification Data.
            StoreSpecificationData();

            // Save the Specification Data in the persistent store.
            Specification?.Save();
        }

        /// <summary>
        /// Loads the specification.
        /// </summary>
        public void LoadSpecification()
        {
            // LoadDsmDevice calls this after it has set Device, so the factory sees the current
            // device together with the registered StartCode.
            Specification = SpecificationDataFactory.CreateSpecificationData(Device, StartCode);

            // Device.
            Device?.ApplySpecification(Specification);

            // Customer (a resumed certificate keeps the one it stored).
            if (!IsResumed)
                Customer?.ApplySpecification(Specification);

            // System Definition Data. Need to clone the data to avoid saving modified data
            // to the persistent store when the certificate is modified. A resumed certificate
            // keeps the one it stored, which its screens read back.
            if (!IsResumed)
                SystemDefinitionData = (SystemDefinitionDataBase)Specification?.SystemDefinition?.ObjectClone();
        }

        /// <summary>
        /// Stores the specification data.
        /// </summary>
        public void StoreSpecificationData()
        {
            if (Specification == null)
            {
                return;
            }

            // Customer.
            if (Specification.CustomerData == null)
            {
                // A specification can arrive without customer data, so a fresh target is created
                // here for the mapper to fill.
                Specification.CustomerData = SpecificationDataFactory.CreateCustomerData();
            }
            // A null Customer leaves the stored customer data unchanged rather than clearing it.
            if (Customer != null)
            {
                Mapper.Map(Customer, Specification.CustomerData);
            }

            // System Definition Data. Need to clone the data to avoid saving modified data
            // to the persistent store when the certificate is modified.
            Specification.SystemDefinition = (SystemDefinitionDataBase)SystemDefinitionData?.ObjectClone();
        }

        #region Overrides of Certificate

        /// <summary>
        /// Load DSM device related information
        /// </summary>
        /// <param name="device">DSM device</param>
        /// <param name="overwriteCertificateData">
        /// True to overwrite certificate data if certificate contains device data,
        /// false otherwise.
        /// </param>
        public override void LoadDsmDevice(Device device, bool overwriteCertificateData)
        {
            // When overwriting, the device and customer are rebuilt from the DSM device and the
            // previous values are discarded. Otherwise only the stored device reference is
            // replaced and the entered fields stay as they are.
            if (overwriteCertificateData)
            {
                Device = DeviceFactory.CreateDevice(device);
                Customer = CustomerFactory.CreateCustomer(device);
            }
            else
            {
                Device?.Initialize(device);
            }

            // This runs in both branches, so the specification defaults are applied on top of
            // whatever Device and Customer now hold.
            LoadSpecification();
        }

        /// <summary>
        /// If this is overridden and returns true, the ScreenViewController will disable screens if
        ///   the Certificate state is LOCKED, and it will ask for permission to unlock the certificate
        ///   if it is in RESUMING state.
        /// </summary>
        /// <returns><see langword="true" /> if screens should be disabled during resume.</returns>
        public override bool DisableScreensOnResume() => false;

        /// <summary>
        /// When a certificate is locked, the user can select to Resume it, so that an addendum will
        ///   be created. This method is meant to set the necessary Resume flags and to do any other
        ///   preparatory work required for Resume.
        /// </summary>
        public override void Resume()
        {
            // Clearing WaterMarkText removes the watermark from the document produced for the
            // addendum.
            IsResumed = true;
            WaterMarkText = null;

            // The ShouldUse field needs to be false so that the certificate is
            // generated based on the saved certificate data at the time the document was
            // first generated, as opposed to using the current screen value.
            Specification.ShouldUse = false;
        }

        /// <summary>
        /// When resuming, this method is called to bring back the previously stored information.
        /// </summary>
        /// <returns>The Screens that are specific to this type of certificate.</returns>
        public override System.Collections.Generic.IEnumerable<Screen> RestoreCertificate()
        {
            // This result contains only initial screens that have no match in the stored
            // certificate, joined on Name and Option.
            var restoredScreens = Enumerable.Empty<Screen>();

            // This needs to happen to reset the performed tasks, otherwise resuming
            // a certificate will pick all the performed actions from the previous
            // execution of the certificate.
            ResetTests();

            // Resume data is read back as the same runtime type. A stored certificate that
            // deserializes to another type gives null here, and the GroupJoin below then throws.
            var storedCertificate = RestoredFrom.Deserialize(GetType()) as PSCRCertificate;
            // This is a left outer join: each current screen is paired with the stored screens
            // that have the same Name and Option, and only unmatched screens are kept. The join
            // compares Name case-sensitively, but the RemoveAll below ignores case.
            var screensToRemove = Screens.BinaryClone().GroupJoin(storedCertificate.Screens,
                    initialized => new { initialized.Name, initialized.Option },
                    restored => new { restored.Name, restored.Option },
                    (initialized, gj) => new { initialized, gj })
                .SelectMany(r => r.gj.DefaultIfEmpty(), (r, joined) => new { r, joined })
                .Where(r => r.joined == null)
                .Select(r => r.r.initialized.BinaryClone())
                .ToArray();

            // Clones are returned, so removing the originals from Screens does not affect the
            // returned set.
            restoredScreens = restoredScreens.Concat(screensToRemove);

            // Remove any initial screens that should be replaced by the restored screens
            // we will append to the end of the collection.
            Screens.RemoveAll(s => screensToRemove.Any(r => r.Name.Equals(s.Name, System.StringComparison.InvariantCultureIgnoreCase) &&
                                                            r.Option == s.Option));
            // Screens keeps only the initial screens that had a counterpart in the stored
            // certificate.
            return restoredScreens;
        }

        /// <summary>
        /// The certificate is written to a string and then parsed back, so the caller gets a
        /// standalone XmlDocument.
        /// </summary>
        public override XmlDocument Serialize()
        {
            // The serializer comes from the service locator rather than a wired property, so the
            // container must be set up before this is called.
            using var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<PSCRCertificate>();
            var builder = new StringBuilder();
            // The writer must be flushed or disposed before the builder is read; otherwise the
            // string can be incomplete.
            using var writer = XmlWriter.Create(builder);

            serializer.Serialize(writer, this);
            writer.Flush();

            var xml = new XmlDocument();
            xml.LoadXml(builder.ToString());
            return xml;
        }

        /// <summary>
        /// ResetAfterConfigurationChange() should reset the Done property of all Options.
        /// </summary>
        /// <remarks>Invalidating done state can be tricky for some certificates. In this case, invalidation can be done when
        /// configuration has changed or re-initialized in some way.</remarks>
        public override void ResetAfterConfigurationChange()
        {
            // Clearing IsResumed means a later change to the configuration is no longer treated as
            // a resume.
            ResetTests();
            IsResumed = false;
        }

        /// <summary>
        /// The key is OptionsPerformed; if the mapping has no entry for the current value, the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        public override IEnumerable<Options> GetCurrentMappedOptions() => _uniqueOptionsToOptionsMapping[OptionsPerformed];

        /// <summary>
        /// Registers the start code.
        /// </summary>
        /// <param name="startCode">The start code.</param>
        /// <param name="resumed">Indicates if the certificate was resumed.</param>
        public override void RegisterStartCode(string startCode, bool resumed)
        {
            // The resumed flag is not used, so the start code is registered the same way for new
            // and resumed certificates.
            StartCode = startCode;

            // The document type code is dynamically generated based on the start code.
            DocumentTypeCode = startCode;
        }

        #endregion
    }
}
