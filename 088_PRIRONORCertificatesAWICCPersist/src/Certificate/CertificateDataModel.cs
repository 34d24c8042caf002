using System.Collections.Generic;
using System.Collections.ObjectModel;

using PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.CorrectionFactors;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Customer;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Device;
using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicCalibration;
using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicEccentricity;
using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicRepeatability;
using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicReproducibility;
using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Persistence.Models.ElectricalComponents;
using PRIRONOR.Certificates.AWICC.Persistence.Models.MethodSelection;
using PRIRONOR.Certificates.AWICC.Persistence.Models.MID;
using PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument;
using PRIRONOR.Certificates.AWICC.Persistence.Models.PerformanceVerification;
using PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance;
using PRIRONOR.Certificates.AWICC.Persistence.Models.RangeTolerances;
using PRIRONOR.Certificates.AWICC.Persistence.Models.SEOI;
using PRIRONOR.Certificates.AWICC.Persistence.Models.StaticEccentricity;
using PRIRONOR.Certificates.AWICC.Persistence.Models.StaticRepeatability;
using PRIRONOR.Certificates.AWICC.Persistence.Models.TestEquipment;
using PRIRONOR.Certificates.AWICC.Persistence.Models.TestLoadCalibration;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Uncertainties;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate
{
    /// <summary>
    /// Represents all data necessary for the certificate.
    /// </summary>
    public sealed class CertificateDataModel 
    {
        /// <summary>
        /// The certificate id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The version of the model version this certificate used.
        /// </summary>
        public string ModelVersion { get; set; }

        /// <summary>
        /// Gets/sets a full name of the technician.
        /// </summary>
        public string TechnicianFullName { get; set; }

        /// <summary>
        /// Gets/sets a version of the Service Tool. 
        /// </summary>
        public string ServiceToolVersion { get; set; }

        /// <summary>
        /// Gets/sets a name of the company.
        /// </summary>
        public string Company { get; set; }

        /// <summary>
        /// Gets/sets address of the Service Tools in the vendor's workspace.
        /// </summary>
        public string ServiceAddress1 { get; set; }
        /// <summary>
        /// Further lines of the service address; each is a separate string and any of them may be
        /// null or empty.
        /// </summary>
        public string ServiceAddress2 { get; set; }
        public string ServiceAddress3 { get; set; }
        public string ServiceAddress4 { get; set; }

        /// <summary>
        /// Gets/sets a date format to be used in the certificate.
        /// </summary>
        public string DateFormat { get; set; }

        /// <summary>
        /// Gets/sets the current stage of the execution.
        /// </summary>
        public string CurrentStage { get; set; }

        /// <summary>
        /// Gets/sets Service Provider, like "INTNL".
        /// </summary>
        public string ServiceProvider { get; set; }

        /// <summary>
        /// Gets/sets Id of the Weight group in the 7MM_TB_MODULE_WEIGHT table.
        /// </summary>
        public string CertificateCode { get; set; }

        /// <summary>
        /// Gets/sets additional Contact data from the EAssignment.
        /// </summary>
        public string AssignmentContactData { get; set; }

        /// <summary>
        /// Gets/sets memo message entered by the operator on certify screen.
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// Gets/sets whether the certificate has been canceled or not.
        /// </summary>
        public bool Cancelled { get; set; }

        /// <summary>
        /// Gets/sets whether the certificate has been completed or not.
        /// </summary>
        public bool Completed { get; set; }

        /// <summary>
        /// Gets/sets whether temperature range is out of available value or not. To properly calculate the TDIK, the temperature range must fall within [-10°C; +40°C]. 
        /// Otherwise, a warning is displayed on Correction Factor screen and a red asterisk is added next to the TDIK value.
        /// </summary>
        public bool? TemperatureRangeExceedsAvailableValue { get; set; }

        /// <summary>
        /// Gets/sets whether Correction Factor Screen is viewed first time or not.
        /// </summary>
        public bool CorrectionFactorsInitialized { get; set; }

        /// <summary>
        /// TDIK - Gets/sets an ambient temperature difference in Kelvin.
        /// </summary>
        public decimal? TemperatureDifferenceInKelvin { get; set; }

        /// <summary>
        /// Gets/sets a Static Application Template name.
        /// </summary>
        public string CalibrationProcedureForStaticTest { get; set; }

        /// <summary>
        /// Gets/sets a Dynamic Application Template name.
        /// </summary>
        public string CalibrationProcedureForDynamicTest { get; set; }

        /// <summary>
        /// The data model, which represents customer data.
        /// </summary>
        public CustomerDataModel Customer { get; set; }

        /// <summary>
        /// The data model, which represents electrical component data.
        /// </summary>
        public ElectricalComponentDataModel ElectricalComponent { get; set; }

        /// <summary>
        /// The data model, which represents scale device data.
        /// </summary>
        public DeviceDataModel Device { get; set; }

        /// <summary>
        /// The data model, which represents method data.
        /// </summary>
        public MethodSelectionDataModel MethodSelection { get; set; }

        /// <summary>
        /// Gets/sets data model for the test equipment.
        /// </summary>
        public TestEquipmentDataModel TestEquipment { get; set; }

        /// <summary>
        /// Gets/sets definition of the Dynamic Test Load, that is not in the Instruction Set.
        /// </summary>
        public DynamicTestLoadDefinitionDataModel DynamicTestLoadDefinition { get; set; }

        /// <summary>
        /// Gets/sets if there is ambient temperature on the log book page.
        /// </summary>
        public AmbientTemperatureDataModel AmbientTemperature { get; set; }

        /// <summary>
        /// Gets/sets if the sensitivity adjust was performed.
        /// </summary>
        public SensitivityAdjustingDataModel SensitivityAdjusting { get; set; }

        /// <summary>
        /// Gets/sets the preventative maintenance performed data.
        /// </summary>
        public PreventativeMaintenanceDataModel PreventativeMaintenance { get; set; }

        /// <summary>
        /// Gets/sets the performance verification data.
        /// </summary>
        public PerformanceVerificationDataModel PerformanceVerification { get; set; }

        /// <summary>
        /// Gets/sets generated certificate summary values for some of tests.
        /// </summary>
        public CertificateSummaryDataModel CertificateSummary { get; set; }

        /// <summary>
        /// Gets/sets Method Selection Certificate Remarks.
        /// </summary>
        public MethodSelectionCertificateRemarksDataModel MethodSelectionCertificateRemarks { get; set; }

        /// <summary>
        /// Gets/sets Article Certificate Remarks.
        /// </summary>
        public ArticleCertificateRemarksDataModel ArticleCertificateRemarks { get; set; }

        /// <summary>
        /// Gets/sets the uncertainty data.
        /// </summary>
        public UncertaintyDataModel Uncertainty { get; set; }

        /// <summary>
        /// Gets/sets certificate form numbers.
        /// </summary>
        public FormNumbersDataModel FormNumbers { get; set; }


        /// <summary>
        /// Gets a list of configured photo eye data.
        /// </summary>
        public ReadOnlyCollection<PhotoEyesDataModel> PhotoEyes { get; set; }

        /// <summary>
        /// Gets/sets a list of configured range tolerances data.
        /// </summary>
        public ReadOnlyCollection<RangeTolerancesDataModel> RangeTolerances { get; set; }

        /// <summary>
        /// Gets/sets the data model, which represents NAWI control instrument data. Can be <c>null</c> for EU device.
        /// </summary>
        public NAWIControlInstrumentDataModel NAWIControlInstrument { get; set; }

        /// <summary>
        /// Gets/sets the data model, which represents MID options data. Can be <c>null</c> for non EU device.
        /// </summary>
        public MIDOptionsDataModel MIDOptions { get; set; }

        /// <summary>
        /// Gets a list of test conditions.
        /// </summary>
        public ReadOnlyCollection<ConditionsDataModel> Conditions { get; set; } = new List<ConditionsDataModel>().AsReadOnly();

        /// <summary>
        /// Gets a list of correction factors.
        /// </summary>
        public ReadOnlyCollection<CorrectionFactorDataModel> CorrectionFactors { get; set; } = new List<CorrectionFactorDataModel>().AsReadOnly();

        /// <summary>
        /// Gets a list of test load calibration tests data.
        /// </summary>
        public ReadOnlyCollection<TestLoadCalibrationDataModel> TestLoadCalibrationTests { get; set; } = new List<TestLoadCalibrationDataModel>().AsReadOnly();

        /// <summary>
        /// Gets/sets the data of the static eccentricity test.
        /// </summary>
        public ReadOnlyCollection<StaticEccentricityDataModel> StaticEccentricityTests { get; set; } = new List<StaticEccentricityDataModel>().AsReadOnly();

        /// <summary>
        /// Gets/sets the data of the SEOI test.
        /// </summary>
        public ReadOnlyCollection<SEOITestDataModel> SEOITests { get; set; } = new List<SEOITestDataModel>().AsReadOnly();

        /// <summary>
        /// Gets/sets a list of static repeatability tests.
        /// </summary>
        public ReadOnlyCollection<StaticRepeatabilityTestDataModel> StaticRepeatabilityTests { get; set; } = new List<StaticRepeatabilityTestDataModel>().AsReadOnly();

        /// <summary>
        /// Gets/sets a list of dynamic reproducibility tests.
        /// </summary>
        public ReadOnlyCollection<DynamicReproducibilityTestDataModel> DynamicReproducibilityTests { get; set; } = new List<DynamicReproducibilityTestDataModel>().AsReadOnly();

        /// <summary>
        /// Gets/sets a list of dynamic repeatability tests.
        /// </summary>
        public ReadOnlyCollection<DynamicRepeatabilityTestDataModel> DynamicRepeatabilityTests { get; set; } = new List<DynamicRepeatabilityTestDataModel>().AsReadOnly();

        /// <summary>
        /// Gets/sets a list of dynamic eccentricity tests.
        /// </summary>
        public ReadOnlyCollection<DynamicEccentricityTestDataModel> DynamicEccentricityTests { get; set; } = new List<DynamicEccentricityTestDataModel>().AsReadOnly();

        /// <summary>
        /// Gets/sets the data of the dynamic calibration test.
        /// </summary>
        public ReadOnlyCollection<DynamicCalibrationDataModel> DynamicCalibration { get; set; } = new List<DynamicCalibrationDataModel>().AsReadOnly();
    }
}
