using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Contracts.Common;

namespace PRIRONOR.Certificates.Common.Models
{
    /// <summary>
    /// The state every certificate shares: its code, screens, options, resume flags and the
    /// stored document it was restored from. Certificates that hold their own customer, device
    /// and specification derive from this directly.
    /// </summary>
    [Serializable]
    public abstract class Certificate : ICertificate
    {
        /// <summary>XML namespace of the attributes a certificate writes on its root (e.g. modelVersion).</summary>
        public const string EmCertificateNameSpace = "http://www.vendor.example/em/certificate";

        private List<Screen> _screens = new List<Screen>();

        /// <summary>
        /// The screen options shown for each performed option (see GetCurrentMappedOptions of
        /// the certificates that use it); filled by InitializeUniqueOptionsToOptionsMapping.
        /// </summary>
        protected Dictionary<UniqueOption, IEnumerable<Options>> _uniqueOptionsToOptionsMapping;

        protected void InitializeUniqueOptionsToOptionsMapping()
        {
            _uniqueOptionsToOptionsMapping = new Dictionary<UniqueOption, IEnumerable<Options>>
            {
                { UniqueOption.AsFoundOnly, new[] { Options.AsFound } },
                { UniqueOption.AsLeftOnly, new[] { Options.AsLeft, Options.AsLeftOnly } },
                { UniqueOption.AsFoundAndAsLeft, new[] { Options.AsFound, Options.AsLeft } },
                { UniqueOption.None, new Options[0] }
            };
        }

        public virtual string DefaultServiceProvider { get; set; }
        public virtual string Name { get; set; }
        public virtual string Code { get; set; }
        public virtual string ServiceOrderNumber { get; set; }
        public virtual string StartCode { get; set; }
        public virtual UniqueOption OptionsPerformed { get; set; }
        public virtual string ServiceToolVersion { get; set; }
        public virtual List<Screen> Screens { get => _screens; set => _screens = value ?? new List<Screen>(); }
        [XmlIgnore] public virtual Settings CertificateSettings { get; set; }
        public virtual bool Complete { get; set; }
        public virtual string DocumentTypeCode { get; set; }
        public virtual string CertificateId { get; set; }
        public virtual Options CurrentOption { get; set; }
        [XmlIgnore] public virtual string WaterMarkText { get; set; }
        [XmlAttribute] public virtual string Checksum { get; set; }
        [XmlIgnore] public virtual string AlternateId { get; set; }
        [XmlIgnore] public virtual bool IsResumed { get; set; }
        public virtual bool RestoreTestFromWorksheet => false;
        [XmlIgnore] public virtual XmlDocument RestoredFrom { get; set; }

        /// <summary>
        /// The model version written with the certificate: the version of the assembly that
        /// holds the concrete certificate class.
        /// </summary>
        public string GetCertificateVersion()
        {
            return GetType().Assembly.GetName().Version?.ToString();
        }

        public virtual void InitializeData(bool resumed)
        {
        }

        public virtual void RegisterStartCode(string startCode, bool resumed)
        {
            StartCode = startCode;
        }

        /// <summary>
        /// A changed configuration invalidates the tests done so far and ends a resume.
        /// </summary>
        public virtual void ResetAfterConfigurationChange()
        {
            ResetTests();
            IsResumed = false;
        }

        public abstract void LoadDsmDevice(Device device, bool overwriteCertificateData);

        public virtual void InitializeCmc(ICmcDataProvider dataProvider)
        {
        }

        public virtual bool ShouldResumeAtEnd() => false;

        /// <summary>
        /// True makes the screen controller disable the screens of a locked certificate and ask
        /// before unlocking a resuming one.
        /// </summary>
        public virtual bool DisableScreensOnResume() => false;

        /// <summary>
        /// A resumed certificate becomes an addendum: it drops the watermark.
        /// </summary>
        public virtual void Resume()
        {
            IsResumed = true;
            WaterMarkText = null;
        }

        /// <summary>
        /// Takes out of Screens the screens that the stored certificate (RestoredFrom) does not
        /// hold, matched on Name and Option, and returns them.
        /// </summary>
        public virtual IEnumerable<Screen> RestoreCertificate()
        {
            if (RestoredFrom?.DocumentElement == null)
            {
                return Enumerable.Empty<Screen>();
            }

            var stored = RestoredFrom.Deserialize(GetType()) as Certificate;
            var storedScreens = stored?.Screens ?? new List<Screen>();
            var missing = Screens
                .Where(s => !storedScreens.Any(r => r.Name == s.Name && r.Option == s.Option))
                .ToArray();
            Screens.RemoveAll(s => missing.Any(r => string.Equals(r.Name, s.Name, StringComparison.InvariantCultureIgnoreCase)
                                                   && r.Option == s.Option));
            return missing;
        }

        public virtual IEnumerable<Options> GetCurrentMappedOptions()
        {
            return Enum.GetValues(typeof(Options)).Cast<Options>().ToList();
        }

        public abstract XmlDocument Serialize();

        public virtual void SaveSummaryInformation(Options option)
        {
        }

        public virtual void ResetTests()
        {
        }
    }

    /// <summary>
    /// A certificate of a device for a customer, with its specification data. Concrete
    /// certificates build the device and customer from the registry's device and load the
    /// specification; StoreSpecificationData is the hook that copies device values into the
    /// specification before it is saved.
    /// </summary>
    [Serializable]
    public abstract class Certificate<TC, TD, TSp> : Certificate, ICertificate<TC, TD, TSp>
        where TC : ICertificateCustomer
        where TD : ICertificateDevice
        where TSp : ISpecificationData
    {
        public virtual TC Customer { get; set; }
        public virtual TD Device { get; set; }
        [XmlIgnore] public virtual TSp Specification { get; set; }

        protected abstract void InitializeDevice(Device device, bool overwriteCertificateData);

        protected abstract void InitializeCustomer(Customer customer, Device device, bool overwriteCertificateData);

        public abstract void LoadSpecification();

        /// <summary>
        /// Device and customer come from the registry's device (rebuilt when overwriting, else
        /// updated as each certificate decides); the specification is then loaded for them.
        /// </summary>
        public override void LoadDsmDevice(Device device, bool overwriteCertificateData)
        {
            InitializeDevice(device, overwriteCertificateData);
            InitializeCustomer(device?.Customer, device, overwriteCertificateData);
            LoadSpecification();
        }

        public virtual void SaveSpecification()
        {
            StoreSpecificationData();
            Specification?.Save();
        }

        public virtual void StoreSpecificationData()
        {
        }
    }

    public interface IWeighingCertificate<out TC, out TD, out TSp> : ICertificate<TC, TD, TSp>
        where TC : ICertificateCustomer
        where TD : ICertificateWeighingDevice
        where TSp : IWeighingSpecificationData
    {
    }
}
