using System;
using System.Collections.Generic;
using Castle.Core;
using Castle.Core.Logging;
using PRIRONOR.Certificates.ACC.Calculations.CalibrationAndMeasurementCapabilities;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Contracts.Common;
using PRIRONOR.Certificates.DCSR.Models;
using PRIRONOR.ISFS.Drawings.Contracts.Input;
using PRIRONOR.ISFS.Drawings.Contracts.Output;

using MeasurementUncertainityGraph = PRIRONOR.ISFS.Drawings.Contracts.Output.MeasurementUncertaintyGraph;

namespace PRIRONOR.Certificates.ACC.Models
{
    ///<summary>
    /// IAccCertificate
    ///<summary>
    public interface IAccCertificate : IWeighingCertificate<AccCustomer, AccDevice, AccSpecificationData>
    {
        #region not serialized
        /// <summary>
        /// Excluded from XML so the logger is never written into or read back from a saved
        /// certificate.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        ILogger Logger { get; set; }
        #endregion

        #region serialized
        string ModelVersion { get; set; }
        bool IsAcc { get; set; }
        bool IsAccredited { get; set; }
        /// <summary>
        /// XmlSerializer writes only public read/write properties, so this get-only flag is never
        /// stored and must be derived at runtime.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        bool IsResumed { get; }
        /// <summary>
        /// Get-only, so XmlSerializer never writes it and it has to be derived from other state.
        /// </summary>
        bool IsResumedWorksheet { get; }
        bool IsSample { get; set; }
        bool IsWorksheet { get; set; }
        bool StartedAsWorksheet { get; set; }
        /// <summary>
        /// Nullable so that "not chosen" stays distinct from false.
        /// </summary>
        bool? IsPlatformCustom { get; set; }

        /// <summary>
        /// Top ACC number from the custom certificate setup gui.
        /// </summary>
        string AccNumberTop { get; set; }
        string AccNumberBottom { get; set; }
        string WorkInstructionNumber { get; set; }
        string FormNumber { get; set; }
        string CalibrationProcedure { get; set; }
        DisplayMode SelectedDisplayMode { get; set; }

        /// <summary>
        /// The unformatted temperature range from the spec file.
        /// </summary>
        double TemperatureRange { get; set; }

        /// <summary>
        /// The unformatted temperature uom from the spec file.
        /// </summary>
        string TemperatureUnitOfMeasure { get; set; }

        /// <summary>
        /// As found starting temperature. This is set from device as found offline/temperature report test point.
        /// </summary>
        double? AsFoundStartingTemperature { get; set; }

        /// <summary>
        /// As found ending temperature. This is set from device as found offline/temperature report test point.
        /// </summary>
        double? AsFoundEndingTemperature { get; set; }
        /// <summary>
        ///  As left starting temperature. This is set from device as left offline/temperature report test point.
        /// </summary>
        double? AsLeftStartingTemperature { get; set; }
        /// <summary>
        /// As left ending temperature. This is set from device as left offline/temperature report test point.
        /// </summary>
        double? AsLeftEndingTemperature { get; set; }

        /// <summary>
        /// As found starting temperature based on temperature range uom. e.g. 22.33°C, 22.33°F.
        /// </summary>
        [DoNotWire]
        NumberDisplay AsFoundStartingTemperatureFormatted { get; set; }

        /// <summary>
        /// As found ending temperature based on temperature range uom. e.g. 23.44°C, 23.44°F.
        /// </summary>
        [DoNotWire]
        NumberDisplay AsFoundEndingTemperatureFormatted { get; set; }

        /// <summary>
        /// As left starting temperature based on temperature range uom. e.g. 22.33°C, 22.33°F.
        /// </summary>
        [DoNotWire]
        NumberDisplay AsLeftStartingTemperatureFormatted { get; set; }
        /// <summary>
        /// As left ending temperature based on temperature range uom. e.g. 23.44°C, 23.44°F.
        /// </summary>
        [DoNotWire]
        NumberDisplay AsLeftEndingTemperatureFormatted { get; set; }

        /// <summary>
        /// The calculated temperature coefficient.
        /// </summary>
        [DoNotWire]
        NumberDisplay TemperatureCoefficient { get; set; }
        /// <summary>
        /// List of selected annexes (there can be multiple). e.g. G, S, O, etc.
        /// </summary>
        List<Annex> SelectedAnnexes { get; set; }

        /// <summary>
        /// The selected tolerance annex.
        /// </summary>
        ToleranceType SelectedToleranceAnnex { get; set; }

        /// <summary>
        /// The required weighing accuracy, used for most annexes.
        /// </summary>
        [DoNotWire]
        NumberDisplay RequiredWeighingAccuracy { get; set; }

        /// <summary>
        /// The safety factor as found, used for most annexes.
        /// </summary>
        [DoNotWire]
        NumberDisplay SafetyFactorAsFound { get; set; }

        /// <summary>
        /// The safety factor as left, used for most annexes.
        /// </summary>
        [DoNotWire]
        NumberDisplay SafetyFactorAsLeft { get; set; }

        /// <summary>
        /// Formatted value of smallest net weight. Used in annex S and the smallest weights table.
        /// </summary>
        [DoNotWire]
        NumberDisplay SmallestNetWeight { get; set; }

        /// <summary>
        /// Appears to select LMDC capture for readings instead of manual entry.
        /// </summary>
        bool UseLmdc { get; set; }

        /// <summary>
        /// Expected to agree with the NumberOfErrorOfIndicationPoints carried in the specification
        /// data.
        /// </summary>
        int NumberOfErrorOfIndicationPoints { get; set; }
        //Used to remove eurmet range check
        bool RemoveEurametRangeCheck { get; set; }
        /// <summary>
        /// Extra error-of-indication points beyond the standard set.
        /// </summary>
        List<ErrorOfIndicationPoint> AdditionalPoints { get; set; }
        /// <summary>
        /// DoNotWire keeps Castle Windsor from injecting into this settable property; the value is
        /// assigned by the model itself.
        /// </summary>
        [DoNotWire]
        ErrorOfIndicationSettings ErrorOfIndicationOptions { get; set; }
        [DoNotWire]
        AccRepeatabilitySettings RepeatabilityOptions { get; set; }
        [DoNotWire]
        CustomerToleranceAnnexConfiguration CustomerTolerances { get; set; }
        /// <summary>
        /// Kept alongside the other tolerance and method switches, which are plain flags rather
        /// than a single enum.
        /// </summary>
        bool UseCmv { get; set; }

        /// <summary>
        /// bool to decide if we should Customer Annex use AF or Std dev
        /// </summary>
        bool CustomAnnexUseStandardDeviationAssessment { get; set; }

        /// <summary>
        /// Weights selected for the run; may hold more than one set.
        /// </summary>
        List<WeightEquipment> SelectedWeights { get; set; }
        [DoNotWire]
        ThermometerEquipment SelectedThermometer { get; set; }
        List<EquipmentBase> OtherSelectedEquipment { get; set; }
        bool OtherEquipmentSelected { get; set; }
        /// <summary>
        /// Each test run is DoNotWire so the container never replaces a run that holds captured
        /// readings.
        /// </summary>
        [DoNotWire]
        EccentricityRun Eccentricity { get; set; }
        [DoNotWire]
        ErrorOfIndicationRun ErrorOfIndication { get; set; }
        [DoNotWire]
        RepeatabilityRun Repeatability { get; set; }
        [DoNotWire]
        TemperatureRun Temperature { get; set; }
        [DoNotWire]
        MeasurementUncertainty MeasurementUncertainty { get; set; }
        /// <summary>
        /// RangeUncertainties and UncertaintyRanges are separate lists with different element
        /// types; keep both when editing either.
        /// </summary>
        List<RangeUncertainty> RangeUncertainties { get; set; }
        List<UncertaintyRange> UncertaintyRanges { get; set; }
        UncertaintyAtSmallestNetWeight UncertaintyAtSmallestNetWeight { get; set; }


        /// <summary>
        /// The OIML flags are independent booleans, so both single flags can be true along with
        /// UseOIMLBothToleranceTypes.
        /// </summary>
        bool UseOimlInitialVerificationToleranceType { get; set; }
        bool UseOimlInServiceToleranceType { get; set; }
        bool UseOIMLBothToleranceTypes { get; set; }

        bool UseSccApprovalTolerance { get; set; }
        bool UseSccInServiceTolerance { get; set; }
        bool UseHb44AcceptanceTolerance { get; set; }
        bool UseHb44MaintenanceTolerance { get; set; }
        bool UseSmartCalTest { get; set; }
        /// <summary>
        /// Nullable: null means the question was not answered, which differs from false.
        /// </summary>
        bool? GwpNoAsLeftCustomerDemand { get; set; }

        //No modifications made: If unchecked, means there are modifications to the as left test results
        //This is distinct from the GwpNoAsLeftCustomerDemand boolean.
        bool? GwpNoAsLeftNoModifications { get; set; }

        /// <summary>
        /// Type name spelled as declared elsewhere; renaming it changes the serialized contract.
        /// </summary>
        [DoNotWire]
        MinimimWeight MinimumSampleWeights { get; set; }

        [DoNotWire]
        UncertanityComponents UncertanityComponents { get; set; }

        /// <summary>
        /// A list of remarks that appear on the certificate.
        /// </summary>       
        List<TranslatableItem> SelectedRemarks { get; set; }

        /// <summary>
        /// Chart data; rebuilt by PrepareChartData rather than wired.
        /// </summary>
        [DoNotWire]
        GraphData GraphData { get; set; }

        /// <summary>
        /// Serialized GWP stage data; the GwpGraph below is derived from it and is not wired.
        /// </summary>
        List<GwpStageData> GwpGraphData { get; set; }

        [DoNotWire]
        MeasurementUncertainityGraph MeasurementUncertaintyGraph { get; set; }

        [DoNotWire]
        GwpGraph GwpGraph { get; set; }

        /// <summary>
        /// Null when no next calibration date is set; NextCalibrationText then carries any wording.
        /// </summary>
        DateTimeOffset? NextCalibrationDate { get; set; }
        string NextCalibrationText { get; set; }
        string CalibrationRemarks { get; set; }

        //Although these two values can be retrieved by as found/left as needed, the GWP test uses the device's default block. Though this
        //is probably the same as the as found/left, the GWP test still takes precedence.
        DateTimeOffset? AsFoundCalibrationDate { get; set; }
        DateTimeOffset? AsLeftCalibrationDate { get; set; }

        /// <summary>
        /// Default dates from the device's default block, kept apart from the as found/left dates
        /// above.
        /// </summary>
        DateTimeOffset? DefaultAsFoundCalibrationDate { get; set; }
        DateTimeOffset? DefaultAsLeftCalibrationDate { get; set; }
        /// <summary>
        /// Not nullable, so a certificate always carries a completed date, even if it is only the
        /// default value.
        /// </summary>
        DateTimeOffset CompletedDate { get; set; }
        [DoNotWire]
        GwpSummaryInformation GwpAnnexSummary { get; set; }
        string DakksOIMLWeightClass { get; set; }

        /// <summary>
        /// IsNullable writes xsi:nil for null, so a missing code still leaves an element in the
        /// XML.
        /// </summary>
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        string AccreditationCode { get; set; }

        /// <summary>
        /// DCSR report collections for display in the certificate. This is similar to Umb report.
        /// </summary>
        [DoNotWire]
        Report DcsrReport { get; set; }
        /// <summary>
        /// Free-form settings bag, serialized with the certificate.
        /// </summary>
        PropertyBag AccSettings { get; set; }

        /// <summary>
        /// Instance of CMC manager used to calculate some values to be inserted in the certificate
        /// </summary>
        CalibrationAndMeasurementCapabilities CmcValues { get; set; }
        #endregion

        /// <summary>
        /// Must run before CmcValues is read; it fills the capabilities from the provider.
        /// </summary>
        void InitializeCmc(ICmcDataProvider dataProvider);
        List<double> GetRequiredWeighingAccuracies();

        /// <summary>
        /// Safety factors for the given stage; as found and as left may differ.
        /// </summary>
        List<double> GetSafetyFactors(Options option);
        bool UseUnknownSmallestNetWeight { get; set; }
        bool ShowStateProvince { get; set; }
        bool OtherSafetyFactorAsFoundSelected { get; set; }
        bool OtherSafetyFactorAsLeftSelected { get; set; }

        /// <summary>
        /// Environmental readings are get-only and derived; only the formatted values and the unit
        /// are settable.
        /// </summary>
        double? AsFoundAtmosphericPressure { get; }
        double? AsFoundEndingAtmosphericPressure { get; }

        /// <summary>
        /// As found starting atmospheric pressure formatted based on atmospheric pressure uom. e.g. 760.33 hPa.
        /// </summary>
        [DoNotWire]
        NumberDisplay AsFoundAtmosphericPressureFormatted { get; set; }

        /// <summary>
        /// As found ending atmospheric pressure formatted based on atmospheric pressure uom. e.g. 760.33 hPa.
        /// </summary>
        [DoNotWire]
        NumberDisplay AsFoundEndingAtmosphericPressureFormatted { get; set; }
        string AtmosphericPressureUnitOfMeasure { get; set; }

        double? AsFoundHumidity { get; }
        double? AsFoundEndingHumidity { get; }

        /// <summary>
        /// As found starting humidity formatted based on humidity uom. e.g. 19.33%.
        /// </summary>
        [DoNotWire]
        NumberDisplay AsFoundHumidityFormatted { get; set; }

        /// <summary>
        /// As found ending humidity formatted based on humidity uom. e.g. 19.33%.
        /// </summary>
        [DoNotWire]
        NumberDisplay AsFoundEndingHumidityFormatted { get; set; }

        /// <summary>
        /// As found temperature check if it's within min and max recorded temperature.
        /// </summary>
        bool AsFoundTemperatureOutsideAllowedRange { get; set; }

        /// <summary>
        /// There is no separate as left starting humidity getter pair here; each stage exposes
        /// start and end values.
        /// </summary>
        double? AsLeftAtmosphericPressure { get; }

        /// <summary>
        /// As left starting atmospheric pressure formatted based on atmospheric pressure uom. e.g. 760.33 hPa.
        /// </summary>
        [DoNotWire]
        NumberDisplay AsLeftAtmosphericPressureFormatted { get; set; }

        double? AsLeftHumidity { get; }

        /// <summary>
        /// As left starting humidity formatted based on humidity uom. e.g. 19.33%.
        /// </summary>
        [DoNotWire]
        NumberDisplay AsLeftHumidityFormatted { get; set; }

        /// <summary>
        /// As left temperature check if it's within min and max recorded temperature.
        /// </summary>
        bool AsLeftTemperatureOutsideAllowedRange { get; set; }

        bool UseSubstitutionMethod { get; set; }
        bool IsNeutralCertificate { get; set; }
        /// <summary>
        /// Copies results so the GWP test has both stages, in line with the calibration date note
        /// above.
        /// </summary>
        void CopyAsFoundAndAsLeftTestResultsForGwp();
        bool IsTestLoadOutsideEuramet { get; set; }
        /// <summary>
        /// The explicit element name keeps the XML tag fixed even if the property is renamed.
        /// </summary>
        [System.Xml.Serialization.XmlElement("EoiGraph")]
        [DoNotWire]
        ErrorOfIndicationGraph EoiGraph { get; set; }

        [DoNotWire]
        ErrorOfIndicationGraph AnnexEoiGraphWithTolerance { get; set; }

        double? AsLeftEndingAtmosphericPressure { get; }

        /// <summary>
        /// As left ending atmospheric pressure formatted based on atmospheric pressure uom. e.g. 760.33 hPa.
        /// </summary>
        [DoNotWire]
        NumberDisplay AsLeftEndingAtmosphericPressureFormatted { get; set; }

        double? AsLeftEndingHumidity { get; }

        /// <summary>
        /// As left ending humidity formatted based on humidity uom. e.g. 19.33%.
        /// </summary>
        [DoNotWire]
        NumberDisplay AsLeftEndingHumidityFormatted { get; set; }
        string ServiceProviderLogo { get; set; }

        List<RangeTolerance> RangeTolerances { get; set; }

        /// <summary>
        /// Approved signatory name and title for the certificate.
        /// </summary>
        [DoNotWire]
        SignatureSettings ApprovedSignatureSettings { get; set; }

        bool EnableCustomerSignature { get; set; }

        /// <summary>
        /// Flag to control super script symbols output
        /// </summary>
        [DoNotWire]
        SuperScriptSettings SuperScriptSettings { get; set; }

        /// <summary>
        /// useOneUnitFiner asks for the unit one step finer than the device unit.
        /// </summary>
        string UncertanityUnitOfMeasure(bool useOneUnitFiner);
        IEnumerable<MeasurementUncertainity> GetMeasurementUncertainitiesForGraph(IEnumerable<double> loads, bool isAbsolute, bool isLabelPoint);
        IEnumerable<double> GetLoadsForRelativeUncertaintyGraph();
        void CreateSuperscriptSettings();
        void PrepareChartData();
        GwpData ConvertToGwpGraphData(Options stage);
        (GwpStageData GwpDataAsFound, GwpStageData GwpDataAsLeft) ConvertToGwpGraphData();
        void SaveGwpSummaryInformation(Options option, bool preTest);
        void SaveUncertainty(Options option);

        /// <summary>
        /// Returns true if the current device's division is greater than .0009 and the unit of measure is metric.
        /// This was introduced to remove most of the uncertainty and Annex graph.
        /// </summary>
        bool DeviceIsMetricAndMoreThanDivisionCutOff { get; }

        /// <summary>
        /// The flags change the code produced for sample and worksheet certificates.
        /// </summary>
        string CreateCertificateCode(bool isSample, bool isWorksheet);
        string ManualAccreditedRevisionNumber { get; set; }
        string ManualAccreditedRevisionDate { get; set; }
    }
}
