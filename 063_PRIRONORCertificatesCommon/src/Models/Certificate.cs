using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Contracts.Common;

namespace PRIRONOR.Certificates.Common.Models
{
    /// <summary>
    /// A certificate of a device for a customer, with its specification data. Concrete
    /// certificates supply the data; StoreSpecificationData is the hook that copies device values
    /// into the specification before it is saved.
    /// </summary>
    [Serializable]
    public abstract class Certificate<TC, TD, TSp> : ICertificate<TC, TD, TSp>, ICertificate
        where TC : ICertificateCustomer
        where TD : ICertificateDevice
        where TSp : ISpecificationData
    {
        public abstract string DefaultServiceProvider { get; set; }
        public abstract string Name { get; set; }
        public abstract string Code { get; set; }
        public abstract string ServiceOrderNumber { get; set; }
        public abstract string StartCode { get; set; }
        public abstract UniqueOption OptionsPerformed { get; set; }
        public abstract string ServiceToolVersion { get; set; }
        public abstract List<Screen> Screens { get; set; }
        [XmlIgnore] public abstract Settings CertificateSettings { get; set; }
        public abstract bool Complete { get; set; }
        public abstract string DocumentTypeCode { get; set; }
        public abstract string CertificateId { get; set; }
        public abstract Options CurrentOption { get; set; }
        public abstract TC Customer { get; }
        public abstract TD Device { get; }
        [XmlIgnore] public abstract TSp Specification { get; }
        [XmlIgnore] public abstract string WaterMarkText { get; set; }
        [XmlAttribute] public abstract string Checksum { get; set; }
        [XmlIgnore] public abstract string AlternateId { get; set; }
        [XmlIgnore] public abstract bool IsResumed { get; set; }
        public abstract bool RestoreTestFromWorksheet { get; }
        [XmlIgnore] public abstract XmlDocument RestoredFrom { get; set; }

        public abstract void InitializeData(bool resumed);
        public abstract void RegisterStartCode(string startCode, bool resumed);
        public abstract void ResetAfterConfigurationChange();
        public abstract void LoadDsmDevice(Device device, bool overwriteCertificateData);
        public abstract void InitializeCmc(ICmcDataProvider dataProvider);
        public abstract bool ShouldResumeAtEnd();
        public abstract bool DisableScreensOnResume();
        public abstract void Resume();
        public abstract IEnumerable<Screen> RestoreCertificate();
        public abstract IEnumerable<Options> GetCurrentMappedOptions();
        public abstract XmlDocument Serialize();
        public abstract void SaveSummaryInformation(Options option);
        public abstract void ResetTests();
        public abstract void SaveSpecification();
        public abstract void LoadSpecification();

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
