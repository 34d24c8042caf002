/*
 * Holds the settings chosen for a vehicle scale certificate: the certificate and tolerance types,
 * device details, which tests to run and their point counts, per-point loads and tolerances, and
 * the scale condition report answers. Most choices are nullable, so an unanswered field stays
 * null. The eccentricity, error-of-indication and strain load lists use the nested
 * TestLoadSpecificationData, while repeatability has a single load and tolerance instead of a
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.VSC.Models.Device;

// ReSharper disable once CheckNamespace

namespace PRIRONOR.Certificates.VSC.Models
{
    [Serializable]
    public class VsSpecificationData : WeighingSpecificationData
    {


        /// <summary>
        /// This property has no backing field, so its value is fixed by the code and not carried in
        /// the data.
        /// </summary>
        public override string Version
        {
            get { return "1.0.0.0"; }
        }

        /// <summary>
        /// The three point lists start empty so callers can Add to them at once, while the numeric
        /// counts stay null.
        /// </summary>
        public VsSpecificationData()
        {
            ErrorOfIndicationPoints = new List<TestLoadSpecificationData>();
            EccentricityTestPoints = new List<TestLoadSpecificationData>();
            StrainLoadTestPoints = new List<TestLoadSpecificationData>();

        }

        public VehicleScaleCertificateTypes? VehicleScaleCertificateType { get; set; }
        public VehicleScaleApplicableToleranceTypes? VehicleScaleApplicableToleranceType { get; set; }


        /// <summary>
        /// These device fields mirror VsDevice. Location, SealedOnDeparture,
        /// EnvironmentalConditions, the weather flags and ApproximateTemperature itself have no
        /// counterpart here.
        /// </summary>
        public string PlatformApprovalNumber { get; set; }

        public LoadCellTypes? LoadCellType { get; set; }
        public string CustomLoadCellType { get; set; }

        public string LoadCellManufacturer { get; set; }
        public string LoadCellModel { get; set; }

        public string IndicatorSerialNumber { get; set; }
        public string IndicatorManufacturer { get; set; }
        public string IndicatorModel { get; set; }
        public string IndicatorApprovalNumber { get; set; }
        public string IndicatorCapacity { get; set; }

        public string Peripheral1SerialNumber { get; set; }
        public PeripheralTypes? Peripheral1Type { get; set; }
        public string CustomPeripheral1Type { get; set; }
        public string Peripheral1Manufacturer { get; set; }
        public string Peripheral1Model { get; set; }
        public string Peripheral2SerialNumber { get; set; }
        public PeripheralTypes? Peripheral2Type { get; set; }
        public string CustomPeripheral2Type { get; set; }
        public string Peripheral2Manufacturer { get; set; }
        public string Peripheral2Model { get; set; }
        public string PlatformSize { get; set; }
        public PlatformUnitOfMeasures? PlatformUnitOfMeasure { get; set; }

        public DeckMaterials? DeckMaterial { get; set; }
        public string CustomDeckMaterial { get; set; }
        public ApproachMaterials? ApproachMaterial { get; set; }
        public string CustomApproachMaterial { get; set; }

        public FoundationTypes? FoundationType { get; set; }
        public string ScaleBlanksAt { get; set; }

        public string MinimumWeight { get; set; }
        public YesNoOptions? SealedOnArrival { get; set; }
        public TrucksPerDayOptions? TrucksPerDay { get; set; }
        public AgeOfScaleOptions? AgeOfScale { get; set; }

        public YesNoOptions? RfiEmiTests { get; set; }


        /// <summary>
        /// Only the temperature unit is kept here, without a temperature value.
        /// </summary>
        public TemperatureUnitOfMeasures? ApproximateTemperatureUnitOfMeasure { get; set; }

        //Eccentricity
        public bool PerformEccentricity { get; set; }
        /// <summary>
        /// These mirror EccentricityRun's layout settings, but the section counts are nullable here
        /// while the run's are plain int.
        /// </summary>
        public PlatformType TypeOfEccentricityPlatform { get; set; }
        public int? NumberOfEccentricitySections1 { get; set; }
        public int? NumberOfEccentricitySections2 { get; set; }
        public int? NumberOfEccentricitySections3 { get; set; }
        public bool UseIndividualLoadCells { get; set; }
        public bool UseMidSpanPositions { get; set; }
        public bool UseSectionPositions { get; set; }

        //Error Of Indication
        public bool PerformErrorOfIndication { get; set; }
        /// <summary>
        /// These correspond to ErrorOfIndicationRun's IncreasingTestPoints and
        /// DecreasingTestPoints, which are non-nullable there.
        /// </summary>
        public int? NumberOfErrorOfIndicationTestPoints { get; set; }
        public bool PerformDecreasingErrorOfIndicationTest { get; set; }
        public int? NumberOfDecreasingErrorOfIndicationTestPoints { get; set; }

        //Repeatability
        public bool PerformRepeatability { get; set; }
        public int? NumberOfRepeatabilityTestPoints { get; set; }
        /// <summary>
        /// These are plain doubles here, whereas RepeatabilityTest keeps its load and tolerance as
        /// NumberDisplay values.
        /// </summary>
        public double? RepeatabilityTestLoad { get; set; }
        public double? RepeatabilityTolerance { get; set; }

        //Strain Load
        public bool PerformStrainLoad { get; set; }
        public int? NumberOfStrainLoadTestPoints { get; set; }

        public bool PerformScaleConditionReport { get; set; }
        public bool PerformServiceRecommendations { get; set; }

        // Test Point Specifications
        public List<TestLoadSpecificationData> ErrorOfIndicationPoints { get; set; }

        public List<TestLoadSpecificationData> EccentricityTestPoints { get; set; }

        public List<TestLoadSpecificationData> StrainLoadTestPoints { get; set; }

        //Scale Condition Report
        public DateTime? LastPerformedDate { get; set; }
        /// <summary>
        /// Items typed with GeneralConditionOptions cannot be answered Na, while
        /// OptionalGeneralConditionOptions items can. Guard rails use the NeedsRepair scale,
        /// transitions the Good/NeedsAdjusting pair, and load cell wiring its own damage list.
        /// </summary>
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

        public override void VerifyChanges(INotifyPropertyChanged viewModel)
        {

        }


        /// <summary>
        /// As a nested type, outside code names it VsSpecificationData.TestLoadSpecificationData.
        /// It is Serializable because a Serializable outer object can only be binary-serialized
        /// when its list elements are serializable too.
        /// </summary>
        [Serializable]
        public class TestLoadSpecificationData
        {
            public int TestPoint { get; set; }
            public double TestLoad { get; set; }
            public double Tolerance { get; set; }
        }

    }
}
