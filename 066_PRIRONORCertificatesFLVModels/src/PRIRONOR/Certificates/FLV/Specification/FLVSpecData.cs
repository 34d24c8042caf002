/*
 * Specification and inspection records for FLV certificates, kept as XML-serializable classes. The
 * certificate loads an FLVSpecificationData for its device and code and maps it into its own
 * fields unless the certificate is resumed. FLVDeviceSpec, FLVModulesSpec and FLVPeripheralsSpec
 * hold the device, module and peripheral values that the mapping copies. FLVInspectionData is
 * loaded separately from the ARM service by document type code, and falls back to an empty
 * instance when nothing usable comes back.
 */
using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.FLV.Models.Mapping;

namespace PRIRONOR.Certificates.FLV.Specification
{
    [Serializable]
    public class FLVDeviceSpec
    {
        public FLVDeviceSpec()
        {
        }

        /// <summary>
        /// These fields mirror the FLVDevice members of the same names. A certificate reset after a
        /// configuration change nulls those members on the device and then maps this spec back in.
        /// </summary>
        public DeviceType? DeviceType { get; set; }

        public string ModelOfIndicator { get; set; }
        public string SerialNumberOfIndicator { get; set; }
        public string PlatformModel { get; set; }
        public string PlatformSerialModel { get; set; }
        public NationalOrEuropean? NationalOrEuropean { get; set; }
        public string YearOfCEMark { get; set; }
        public string NotifiedBodyOfCE { get; set; }
        public string SoftwareVersion { get; set; }
        public string SoftwareChecksum { get; set; }
        public bool ChecksumAndVersionVerified { get; set; }
        public string TypeApproval { get; set; }
        public string RevisionOfTypeApproval { get; set; }
        public string MtaIdDid { get; set; }
        public int? NumberOfModules { get; set; }
        public string Comment { get; set; }
    }
    
    [Serializable]
    public class FLVInspectionData
    {
        public bool UseInspectionData { get; set; }
        public TypeOfInspection? InspectionType { get; set; }
        public ReasonForInspection? ReasonForInspection { get; set; }
        public DeviceConfig? DeviceConfigForInspection { get; set; }
        public string Comments { get; set; }
        public InspectionLocation? InspectionLocation { get; set; }
        public string OtherLocation { get; set; }
        public YesNo? ContractIncludesRepair { get; set; }
        public string OrderNumber { get; set; }
        public YesNo? ChangedSparePartWithSerialNumber { get; set; }
        public string ModelOfSparePartAndSerialNumber { get; set; }
        public FLVTypeOfRepair? TypeOfRepair { get; set; }
        public TypeOfInspection? ImportedInspectionType { get; set; }

        /// <summary>
        /// Gets the stored spec record for the document type, parses its Data as XML and
        /// deserializes it. UseInspectionData is set after deserializing, so any value in the XML
        /// is overwritten: it is true when the record Id is nonzero. For example, Id 0 yields the
        /// parsed values with UseInspectionData false. A null record, malformed XML or a failed
        /// deserialization each return a new empty instance with UseInspectionData false. An
        /// exception from the service call itself is outside the try and propagates.
        /// </summary>
        public static FLVInspectionData Load(IArmService armService, string documentTypeCode)
        {
            var deviceSpec = armService.GetCertificateSpecData(documentTypeCode);
            if (deviceSpec != null)
            {
                try
                {
                    var doc = new System.Xml.XmlDocument();
                    doc.LoadXml(deviceSpec.Data);
                    FLVInspectionData inspectionData = doc.Deserialize<FLVInspectionData>();
                    inspectionData.UseInspectionData = deviceSpec.Id != 0;

                    return inspectionData;
                }
                catch (Exception)
                {
                    return new FLVInspectionData();
                }
            }

            return new FLVInspectionData();
        }
    }

    [Serializable]
    public class FLVModuleSpec
    {
        public string Manufacturer { get; set; }
        public string TypeOfModule { get; set; }
        public string CertNumber { get; set; }
        public string RevisionOfCert { get; set; }
        public string Version { get; set; }
        public string Checksum { get; set; }
        public bool ChecksumAndVersionVerified { get; set; }
        public YesNo NonConform { get; set; }
    }

    [Serializable]
    public class FLVModulesSpec
    {
        /// <summary>
        /// Created inline so a new spec, or a deserialized one without module entries, has an empty
        /// list rather than null.
        /// </summary>
        public System.Collections.Generic.List<FLVModuleSpec> Modules { get; set; } = new System.Collections.Generic.List<FLVModuleSpec>();
    }
    
    [Serializable]
    public class FLVPeripheralSpec
    {
        public PeripheralType PeripheralType { get; set; }
        public string CertNumber { get; set; }
        public string RevisionOfCert { get; set; }
        public string Manufacturer { get; set; }
        public string SerialNumber { get; set; }
        public string TypeModel { get; set; }
        public string Version { get; set; }
        public string Checksum { get; set; }
        public bool ChecksumAndVersionVerified { get; set; }
        public YesNo Conform { get; set; }
    }

    [Serializable]
    public class FLVPeripheralsSpec
    {
        /// <summary>
        /// Kept separately from the list and nullable, so an unanswered count is distinct from
        /// zero.
        /// </summary>
        public int? NumberOfPeripherals { get; set; }
        public System.Collections.Generic.List<FLVPeripheralSpec> Peripherals {get;set;} = new System.Collections.Generic.List<FLVPeripheralSpec>();
    }

    [Serializable]
    public class FLVSpecificationData : WeighingSpecificationData
    {
        public FLVSpecificationData()
        {
        }

        /// <summary>
        /// Fixed version string for this spec format, overriding the base Version.
        /// </summary>
        public override string Version => "1.0.0.0";

        public FLVDeviceSpec DeviceSpec { get; set; }

        public FLVModulesSpec ModulesSpec { get; set; }

        public FLVPeripheralsSpec PeripheralsSpec { get; set; }

        public override void VerifyChanges(System.ComponentModel.INotifyPropertyChanged viewModel)
        {
            // Not implemented for FLV
        }
    }
}
