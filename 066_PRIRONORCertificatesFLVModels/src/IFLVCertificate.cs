/*
 * Declares what an FLV certificate adds to IWeighingCertificate, which is typed here to
 * CertificateCustomer, FLVDevice and FLVSpecificationData. It covers inspection data, peripherals,
 * selected weights, the run object for each test, failure lists, screen navigation state and
 * import flags. The interface holds no logic; implementers keep all of this state.
 */
using Castle.Core;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Specification;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.FLV.Models
{
    public interface IFLVCertificate : IWeighingCertificate<CertificateCustomer, FLVDevice, FLVSpecificationData>
    {
        [DoNotWire]
        FLVInspectionData InspectionData { get; set; }

        int? NumberOfPeripherals { get; set; }
        List<Peripheral> Peripherals { get; set; }

        [DoNotWire]
        OtherTests OtherTests { get; set; }
        /// <summary>
        /// Failure.Equals compares only Screen and ID, so list searches such as Contains and Remove
        /// match on those two alone.
        /// </summary>
        List<Failure> Failures { get; set; }

        List<WeightEquipment> SelectedWeights { get; set; }

        DateTime CalibrationDate { get; set; }

        bool IsCertificateFailed { get; set; }

        /// <summary>
        /// Read-only here, so implementers must derive it, and it cannot be set through the
        /// interface.
        /// </summary>
        bool IsTruck { get; }

        /// <summary>
        /// Held as a set, so recording the same screen twice keeps a single entry.
        /// </summary>
        HashSet<FLVScreen> SkippedScreens { get; set; }

        [DoNotWire]
        DeviceUse DeviceUseRun { get; set; }

        [DoNotWire]
        VisualExam VisualExamAsFoundRun { get; set; }

        [DoNotWire]
        VisualExam VisualExamAsLeftRun { get; set; }

        [DoNotWire]
        EccentricityRun Eccentricity { get; set; }

        [DoNotWire]
        ErrorOfIndicationRun ErrorOfIndication { get; set; }

        [DoNotWire]
        RepeatabilityRun Repeatability { get; set; }

        bool IsPreparedForImport { get; set; }

        bool ImportedFromOtherCert { get; set; }

        bool ImportedDataModified { get; set; }

        bool SkipAsFoundOtherTests { get; set; }
        bool PerformWeighingTests { get; set; }

        bool IsNonConform { get; set; }

        [DoNotWire]
        ResultsScreen ResultsScreenRun { get; set; }


        [XmlIgnore]
        String DeviceDescription { get; set; }

        [XmlIgnore]
        bool NavigateToResultsFromImport { get; set; }

        [XmlIgnore]
        string NonConformComment { get; set; }

        [XmlIgnore]
        bool ImportedFromQuickRepair { get; set; }

        bool DecisionButtonUsed { get; set; }
        /// <summary>
        /// Null when no screen is recorded as the decision origin.
        /// </summary>
        FLVScreen? DecisionOrigin {get;set;}

        HashSet<FLVScreen> FailedScreens { get; set; }
    }
}
