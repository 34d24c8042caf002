/*
 * Describes a weighing certificate with, for each test (eccentricity, error of indication,
 * repeatability, strain load and others), a Perform flag and a run object. It also holds separate
 * skip flags for the as-found and as-left passes, failure flags per screen, read-only test-point
 * bounds and pending checks, and tolerance lookups by test load. Properties marked DoNotWire are
 * skipped by Castle property injection, so their values must be assigned explicitly.
 */
using System;
using System.Collections.Generic;
using Castle.Core;
using PRIRONOR.Certificates.Common.Models;
using System.Xml.Serialization;

namespace NorreRo.CLV.Models {
    public interface ICLVCertificate : IWeighingCertificate<CertificateCustomer, CLVDevice, CLVSpecificationData>{
        /// <summary>
        ///     Gets or sets Inspection Data.
        /// </summary>
        [DoNotWire]
        CLVInspectionData InspectionData { get; set; }
        /// <summary>
        /// Read-only lower and upper test-point counts for error of indication; each Min/Max pair
        /// below gives the same for its own test.
        /// </summary>
        int MinErrorOfIndicationTestPoints { get; }
        int MaxErrorOfIndicationTestPoints { get; }
        /// <summary>
        /// The four strain-direction counts carry XmlIgnore, unlike the plain pairs around them.
        /// </summary>
        [XmlIgnore]
        int MinIncreasingErrorOfIndicationStrainTestPoints { get; }
        [XmlIgnore]
        int MaxIncreasingErrorOfIndicationStrainTestPoints { get; }
        [XmlIgnore]
        int MinDecreasingErrorOfIndicationStrainTestPoints { get; }
        [XmlIgnore]
        int MaxDecreasingErrorOfIndicationStrainTestPoints { get; }
        int MinStrainLoadTestPoints { get; }
        int MaxStrainLoadTestPoints { get; }
        int MinRepeatabilityTestPoints { get; }
        int MaxRepeatabilityTestPoints { get; }
        /// <summary>
        /// Separate as-found and as-left flags. The Skip properties below are split the same way,
        /// covering the same tests, with SkipAsFoundTests and SkipAsLeftTests for a whole pass.
        /// </summary>
        bool AsFoundPerformed { get; set; }
        bool AsLeftPerformed { get; set; }
        [XmlIgnore]
        string VerifierId { get; set; }
        /// <summary>
        /// Nullable, so the certificate type can be left with no value.
        /// </summary>
        VehicleScaleCertificateTypes? VehicleScaleCertificateType { get; set; }
        [DoNotWire]
        EstablishmentInformation EstablishmentInformationRun { get; set; }
        /// <summary>
        /// Settable and mutable, so callers may replace the list or change it in place.
        /// </summary>
        List<WeightEquipment> SelectedWeights { get; set; }
        DateTime CalibrationDate { get; set; }
        bool IsCertificateFailed { get; set; }

        /// <summary>
        /// Set to true if the user fails either: established a facility, device identity, or specification data re-validation  
        ///   
        /// All other screens are disabled to prevent certification if any of these criteria fail  
        /// This flag is only used for the assignment of Device Condition in Certificate Detail screen  
        /// </summary>
        bool DeviceInformationFailed { get; set; }

        bool IsVisualEximinationFailed { get; set; }
        bool IsDeviceUsedScreenFailed { get; set; }
        bool UseAcceptanceTolerance { get; set; }
        [DoNotWire]
        ResultsScreen ResultsScreenRun { get; set; }
        /// <summary>
        /// Five read-only pending checks; no setter is declared, so their values come from the
        /// implementing class.
        /// </summary>
        bool IsMarkingPermanentPending { get; }
        bool IsPrinterPresentPending { get; }
        bool IsRegisterTapeSTP6Pending { get; }
        bool IsPrinterValuesSTPPending { get; }
        bool IsPrintNewTicketPending { get; }
        bool SkipAsFoundTests { get; set; }
        bool SkipAsFoundDeviceConfiguration { get; set; }
        bool SkipAsFoundRepeatability { get; set; }
        bool SkipAsFoundErrorOfIndicationStrain { get; set; }
        bool SkipAsFoundPerformance { get; set; }
        bool SkipAsLeftTests { get; set; }
        bool SkipAsLeftDeviceConfiguration { get; set; }
        bool SkipAsLeftRepeatability { get; set; }
        bool SkipAsLeftErrorOfIndicationStrain { get; set; }
        bool SkipAsLeftPerformance { get; set; }
        [DoNotWire]
        DeviceUse DeviceUseRun { get; set; }
        [DoNotWire]
        DeviceComments DeviceCommentsRun { get; set; }
        [DoNotWire]
        Performance PerformanceRun { get; set; }
        [DoNotWire]
        VisualExam VisualExamRun { get; set; }
        [DoNotWire]
        DeviceConfiguration DeviceConfigurationRun { get; set; }
        bool PendingQuestionsDisplayed { get; set; }
        bool SkipAsFoundStrainLoad { get; set; }
        bool SkipAsLeftStrainLoad { get; set; }
        List<int> PendingQuestionsScreenIds { get; set; }
        /// <summary>
        /// Each Perform flag below is paired with the run object for its test; this interface
        /// declares them as separate properties and does not tie them together.
        /// </summary>
        bool PerformEccentricity { get; set; }
        [DoNotWire]
        EccentricityRun Eccentricity { get; set; }
        bool PerformErrorOfIndication { get; set; }
        [DoNotWire]
        ErrorOfIndicationRun ErrorOfIndication { get; set; }
        bool PerformRepeatability { get; set; }
        [DoNotWire]
        RepeatabilityRun Repeatability { get; set; }
        bool PerformStrainLoad { get; set; }
        [DoNotWire]
        StrainLoadRun StrainLoad { get; set; }
        bool PerformScaleConditionReport { get; set; }
        [DoNotWire]
        ScaleConditionReportRun ScaleConditionReport { get; set; }
        bool PerformErrorOfIndicationStrain { get; set; }
        ErrorOfIndicationStrainRun ErrorOfIndicationStrain { get; set; }
        [DoNotWire]
        bool PerformServiceRecommendations { get; set; }
        [DoNotWire]
        ServiceRecommendationsRun ServiceRecommendations { get; set; }

        /// <summary>
        /// Default arguments on an interface apply by the static type at the call site. A call
        /// through ICLVCertificate that omits useAcceptance passes false, whatever default the
        /// implementing class declares.
        /// </summary>
        double GetTolerence(double testLoad, bool useAcceptance = false);
        double GetNonVehicleTolerance(double testLoad, bool useAcceptance = false);

        [XmlIgnore]
        bool FailToResultsScreen { get; set; }
        bool SkipTestSelection { get; set; }
    }
}
