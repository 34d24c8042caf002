using System;
using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models
{
    /// <summary>
    /// What a legal inspection keeps for the next inspection of the same device: the device's
    /// identity, the tests chosen with their points, loads and tolerances, and the scale condition
    /// report. The point lists start empty, so callers add or enumerate without a null check.
    /// </summary>
    [Serializable]
    public class CLVSpecificationData : WeighingSpecificationData
    {
        public CLVSpecificationData()
        {
            ErrorOfIndicationPoints = new List<TestLoadSpecificationData>();
            EccentricityTestPoints = new List<TestLoadSpecificationData>();
            StrainLoadTestPoints = new List<TestLoadSpecificationData>();
            ErrorOfIndicationStrainTest = new ErrorOfIndicationStrainTestSpecificationData();
        }

        public override string Version
        {
            get { return "1.0.0.0"; }
        }

        /// <summary>
        /// The view model's changes are not checked against this specification.
        /// </summary>
        public override void VerifyChanges(INotifyPropertyChanged viewModel)
        {
        }

        public VehicleScaleCertificateTypes? VehicleScaleCertificateType { get; set; }

        public string ApprovalNumber { get; set; }
        public string SecondaryApprovalNumber { get; set; }
        public string SecondarySerialNumber { get; set; }
        public string IndicatorApprovalNumber { get; set; }
        public string IndicatorModelNumber { get; set; }
        public string IndicatorSerialNumber { get; set; }

        public TypeOfInspection? InspectionType { get; set; }
        public InstallType? InstallType { get; set; }
        public DeviceType? DeviceType { get; set; }
        public DeviceSubType? DeviceSubType { get; set; }
        public ProductTypeCodes? ProductTypeCode { get; set; }

        public string EstablishmentNumber { get; set; }
        public CertDelivery? CertDeliveryMethod { get; set; }
        public LanguagePreference? LanguagePreference { get; set; }
        public TradeSector? TradeSector { get; set; }
        public TradeSector? TradeSubSector { get; set; }

        // Eccentricity
        public bool PerformEccentricity { get; set; }
        public PlatformType TypeOfEccentricityPlatform { get; set; }
        public int? NumberOfEccentricitySections1 { get; set; }
        public int? NumberOfEccentricitySections2 { get; set; }
        public int? NumberOfEccentricitySections3 { get; set; }
        public bool UseIndividualLoadCells { get; set; }
        public bool UseMidSpanPositions { get; set; }
        public bool UseSectionPositions { get; set; }
        /// <summary> The platter shape and load of a non-vehicle device's eccentricity test. </summary>
        public string EccentricityPlatterShape { get; set; }
        public double EccentricityTestLoad { get; set; }

        // Error of indication
        public bool PerformErrorOfIndication { get; set; }
        public int? NumberOfErrorOfIndicationTestPoints { get; set; }
        public bool PerformDecreasingErrorOfIndicationTest { get; set; }
        public int? NumberOfDecreasingErrorOfIndicationTestPoints { get; set; }

        // Repeatability
        public bool PerformRepeatability { get; set; }
        public int? NumberOfRepeatabilityTestPoints { get; set; }
        public double? RepeatabilityTestLoad { get; set; }
        public double? RepeatabilityTolerance { get; set; }

        // Strain load
        public bool PerformStrainLoad { get; set; }
        public int? NumberOfStrainLoadTestPoints { get; set; }

        public bool PerformScaleConditionReport { get; set; }
        public bool PerformServiceRecommendations { get; set; }

        public List<TestLoadSpecificationData> ErrorOfIndicationPoints { get; set; }
        public List<TestLoadSpecificationData> EccentricityTestPoints { get; set; }
        public List<TestLoadSpecificationData> StrainLoadTestPoints { get; set; }

        /// <summary> A non-vehicle device's combined error-of-indication and strain test. </summary>
        public ErrorOfIndicationStrainTestSpecificationData ErrorOfIndicationStrainTest { get; set; }

        // Scale condition report
        public GeneralConditionOptions? WeighbridgeCondition { get; set; }
        public GeneralConditionOptions? DeckCondition { get; set; }
        public OptionalGeneralConditionOptions? RampCondition { get; set; }
        public OptionalGeneralConditionOptions? GapCoversCondition { get; set; }
        public OptionalGeneralConditionOptions? BumpersCondition { get; set; }
        public TransitionsConditionOptions? TransitionsCondition { get; set; }
        public GeneralConditionOptions? ApproachCondition { get; set; }
        public OptionalGeneralStateOptions? GuardRailsCondition { get; set; }
        public OptionalGeneralConditionOptions? FoundationOverallCondition { get; set; }
        public OptionalGeneralConditionOptions? FoundationDrainageCondition { get; set; }
        public GeneralConditionOptions? LoadCellOverallCondition { get; set; }
        public LoadCellWiringConditionOptions? LoadCellWiringCondition { get; set; }
        public OptionalGeneralConditionOptions? LoadCellConduitCondition { get; set; }
        public OptionalGeneralConditionOptions? LoadCellReceiverCondition { get; set; }
        public OptionalGeneralConditionOptions? LoadCellJunctionBoxCondition { get; set; }
        public OptionalGeneralConditionOptions? CheckRodCondition { get; set; }
        public OptionalGeneralConditionOptions? TotalizerCondition { get; set; }
        public OptionalGeneralConditionOptions? BearingCondition { get; set; }
        public OptionalGeneralConditionOptions? SuspensionLinkCondition { get; set; }
        public OptionalGeneralConditionOptions? HydraulicLineCondition { get; set; }
        public OptionalGeneralConditionOptions? MechanicalPivotCondition { get; set; }
        public OptionalGeneralConditionOptions? IndicatorCondition { get; set; }

        /// <summary> One planned point: its number, its nominal load and its tolerance, in the scale's unit. </summary>
        public class TestLoadSpecificationData
        {
            public int TestPoint { get; set; }
            public double TestLoad { get; set; }
            public double Tolerance { get; set; }
        }

        /// <summary> An error-of-indication point, on the increasing or the decreasing run. </summary>
        public class ErrorOfIndicationSpecificationData : TestLoadSpecificationData
        {
            public bool IsDecreasing { get; set; }
        }

        /// <summary> A strain load point: the weights applied and the substitute weight used. </summary>
        public class StrainLoadSpecificationData : TestLoadSpecificationData
        {
            public double? SubstituteWeight { get; set; }
        }

        /// <summary> The points and counts of a combined error-of-indication and strain test. </summary>
        public class ErrorOfIndicationStrainTestSpecificationData
        {
            public ErrorOfIndicationStrainTestSpecificationData()
            {
                ErrorOfIndicationIncreasingPoints = new List<TestLoadSpecificationData>();
                ErrorOfIndicationDecreasingPoints = new List<TestLoadSpecificationData>();
                StrainLoadPoints = new List<StrainLoadSpecificationData>();
            }

            public bool PerformStrainTest { get; set; }
            public int NumberOfIncreasingPoints { get; set; }
            public int NumberOfDecreasingPoints { get; set; }
            public int NumberOfStrainTestLoadPoints { get; set; }
            public List<TestLoadSpecificationData> ErrorOfIndicationIncreasingPoints { get; set; }
            public List<TestLoadSpecificationData> ErrorOfIndicationDecreasingPoints { get; set; }
            public List<StrainLoadSpecificationData> StrainLoadPoints { get; set; }
        }
    }
}
