/*
 * Holds a reusable PSCR specification: the device class and unit, customer data and a
 * model-specific system definition. Save serializes the object to XML and stores it through the
 * injected ArmService. StoreLastSpecification should be called first when editing an existing
 * record; otherwise Save writes a new Specification. After each Save the written record is kept,
 * so later saves target the same record.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using Castle.Core;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData;
using PRIRONOR.CastleWindsor.Extensions;

namespace PRIRONOR.Certificates.PSCR.Models.Specification
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    [XmlInclude (typeof(SystemDefinitionData_2300NA))]
    [XmlInclude (typeof(SystemDefinitionData_2800SI))]
    [XmlInclude (typeof(SystemDefinitionData_3000CS))]
    [XmlInclude (typeof(SystemDefinitionData_GPRO500))]
    [XmlInclude (typeof(SystemDefinitionData_GPRO500CUSTOM))]
    [XmlInclude (typeof(PSCRSpecDataCustomer))]
    public class PSCRSpecificationData: IPSCRSpecificationData
    {
        /// <summary>
        /// This is the record the data was loaded from or last saved to; it is null until either
        /// happens.
        /// </summary>
        private Common.ArmService.Specification _specification;

        public PSCRSpecificationData()
        { }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// XmlIgnore keeps the service out of the XML. MustWire marks it as required injection, and
        /// Save needs it set.
        /// </summary>
        [XmlIgnore]
        [MustWire]
        public IArmService ArmService { get; set; }

        /// <summary>
        /// The version string is fixed and has no setter.
        /// </summary>
        public string Version => "1.0.0.0";
        public bool ShouldUse {  get; set; }
        public string DeviceClass { get; set; }
        public string DeviceUnitOfMeasure { get; set; }
        [DoNotWire]
        public PSCRSpecDataCustomer CustomerData { get; set; }
        /// <summary>
        /// DoNotWire keeps the container from injecting these. XmlInclude on the class lets the
        /// base-typed slot round-trip its concrete model type.
        /// </summary>
        [DoNotWire]
        public SystemDefinitionDataBase SystemDefinition { get; set; }

        public void StoreLastSpecification(Common.ArmService.Specification specification)
        {
            _specification = specification;    
        }

        public void Save()
        {
            // When no record was stored, a new empty Specification is created.
            var specification = _specification ?? new Common.ArmService.Specification();
            
            // The whole object, as serialized XML text, becomes the record's Data.
            specification.Data = this.XmlSerialize<IPSCRCertificate>().ToString();
            
            ArmService.SaveSpecification(specification);
            // The written record is kept, so the next Save reuses it instead of creating a new
            // one.
            _specification = specification;
        }
        
        public void VerifyChanges(INotifyPropertyChanged viewModel)
        {}

    }
}
