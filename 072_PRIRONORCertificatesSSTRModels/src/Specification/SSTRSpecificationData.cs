/*
 * Holds the SSTR specification data (device class, unit, customer block and system definition) and
 * saves itself as XML. Save serializes the whole object to text, puts it in a Specification
 * record's Data and passes that record to ArmService. StoreLastSpecification sets which record
 * Save writes into. The XmlInclude list lets the serializer write any of the six system definition
 * types through the base-typed SystemDefinition property.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.SSTR.Models.Factories;

namespace PRIRONOR.Certificates.SSTR.Models.Specification
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    [XmlInclude(typeof(SystemDefinition4000TOC))]
    [XmlInclude(typeof(SystemDefinition4000TOCe))]
    [XmlInclude(typeof(SystemDefinition5000TOCe))]
    [XmlInclude(typeof(SystemDefinition450TOC))]
    [XmlInclude(typeof(SystemDefinition5000TOCi))]
    [XmlInclude(typeof(SystemDefinition6000TOCi))]
    [XmlInclude(typeof(SSTRSpecDataCustomer))]
    public class SSTRSpecificationData : ISSTRSpecificationData
    {
        [XmlIgnore]
        private Certificates.Common.ArmService.Specification _specification;

        [DebuggerHidden]
        string DebuggerDisplay { get { return this.GetDebuggerDisplay(); } }

        [XmlIgnore]
        [MustWire]
        public IArmService ArmService { get; set; }

        /// <summary>
        /// Version is read-only, so XmlSerializer does not write it; it always reads the same text.
        /// </summary>
        public string Version => "1.0.0.0";

        public bool ShouldUse { get; set; }

        public string DeviceClass { get; set; }

        public string DeviceUnitOfMeasure { get; set; }

        public SSTRSpecDataCustomer CustomerData { get; set; }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public SystemDefinitionBase SystemDefinition { get; set; }

        public void StoreLastSpecification(Common.ArmService.Specification specification)
        {
            _specification = specification;
        }

        public void Save()
        {
            // With no stored record, Save starts a new Specification. Otherwise it overwrites Data
            // on the stored one.
            var saveSpec = _specification ?? new Common.ArmService.Specification();
            
            saveSpec.Data = this.XmlSerialize().ToString();

            ArmService.SaveSpecification(saveSpec);

            // Keeping saveSpec means the next Save passes the same record object to ArmService
            // again.
            _specification = saveSpec;
        }

        public void VerifyChanges(INotifyPropertyChanged viewModel)
        {
        }
    }
}
