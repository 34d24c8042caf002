/*
 * Holds the test specification for an ALROLIA weighing certificate. It records which tests to run
 * and their point counts, loads and tolerances, the scale's component details, and the data sets
 * of test points. The constructor creates the four data-set containers empty. VerifyChanges
 * compares this data with a view model through a comparer resolved from the service locator and
 * clears ShouldUse when they differ, while ForceShouldUse clears it unconditionally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.ALROLIA.Models.WeighingPerformance;
using CommonServiceLocator;

namespace PRIRONOR.Certificates.ALROLIA.Models.Specification
{
    [Serializable]
    public class AlroLiaSpecificationData : WeighingSpecificationData
    {
        /// <summary>
        /// All four data sets start empty rather than null, so points can be added to a new
        /// specification straight away.
        /// </summary>
        public AlroLiaSpecificationData()
        {
            EccentricityTestPoints = new List<TestLoadSpecificationData>();
            WeighingPerformanceTestPoints = new WeighingPerformanceReadings();
            EccentricitySubstitutionPoints = new EccentricitySubstitutionReadings();
            SubstitutionMakeupSpecPoints = new List<SubstitutionMakeupSpec>();
        }

        /// <summary>
        /// Returns a fixed value regardless of the data held.
        /// </summary>
        public override string Version
        {
            get { return "1.0.0.0"; }
        }

        #region Modified by manual decision

        public bool ManualDecision { get; set; }

        #endregion

        #region ALROLIA

        public VehicleScaleCertificateTypes? VehicleScaleCertificateType { get; set; }

        public VehicleScaleApplicableOIMLToleranceTypes? VehicleScaleApplicableOimlToleranceType { get; set; }

        public string PlatformApprovalNumber { get; set; }

        #region Load Cell

        public LoadCellTypes? LoadCellType { get; set; }

        public string CustomLoadCellType { get; set; }

        public string LoadCellManufacturer { get; set; }

        public string LoadCellModel { get; set; }

        public string LoadCellCapacity { get; set; }

        public string LoadCellApprovalNumber { get; set; }

        #endregion

        #region Indicator

        public string IndicatorSerialNumber { get; set; }

        public string IndicatorManufacturer { get; set; }

        public string IndicatorModel { get; set; }

        public string IndicatorApprovalNumber { get; set; }

        public string IndicatorCapacity { get; set; }

        #endregion

        #region Peripheral 1

        public string Peripheral1SerialNumber { get; set; }

        public PeripheralTypes? Peripheral1Type { get; set; }

        public string CustomPeripheral1Type { get; set; }

        public string Peripheral1Manufacturer { get; set; }

        public string Peripheral1Model { get; set; }

        #endregion

        #region Peripheral 2

        public string Peripheral2SerialNumber { get; set; }

        public PeripheralTypes? Peripheral2Type { get; set; }

        public string CustomPeripheral2Type { get; set; }

        public string Peripheral2Manufacturer { get; set; }

        public string Peripheral2Model { get; set; }

        #endregion

        #region Platform

        public string PlatformSize { get; set; }

        public PlatformUnitOfMeasures? PlatformUnitOfMeasure { get; set; }

        public DeckMaterials? DeckMaterial { get; set; }

        public string CustomDeckMaterial { get; set; }

        public ApproachMaterials? ApproachMaterial { get; set; }

        public string CustomApproachMaterial { get; set; }

        public FoundationTypes? FoundationType { get; set; }

        #endregion

        public string ScaleBlanksAt { get; set; }

        public string MinimumWeight { get; set; }

        public YesNoOptions? SealedOnArrival { get; set; }

        public TrucksPerDayOptions? TrucksPerDay { get; set; }

        public YesNoOptions? RfiEmiTests { get; set; }

        public TemperatureUnitOfMeasures? ApproximateTemperatureUnitOfMeasure { get; set; }

        public AgeOfScaleOptions? AgeOfScale { get; set; }

        public string No6B0 { get; set; }

        public string AvailableStandardMasses { get; set; }

        #endregion

        #region Eccentricity

        public bool PerformEccentricity { get; set; }

        public PlatformType TypeOfEccentricityPlatform { get; set; }

        /// <summary>
        /// Three separate nullable section counts; nothing in this class checks them against
        /// TypeOfEccentricityPlatform or against each other.
        /// </summary>
        public int? NumberOfEccentricitySections1 { get; set; }

        public int? NumberOfEccentricitySections2 { get; set; }

        public int? NumberOfEccentricitySections3 { get; set; }

        /// <summary>
        /// These three position choices are independent bools, so any combination, including all or
        /// none, can be set.
        /// </summary>
        public bool UseIndividualLoadCells { get; set; }

        public bool UseMidSpanPositions { get; set; }

        public bool UseSectionPositions { get; set; }

        #endregion Eccentricity

        #region Repeatability

        public bool PerformRepeatability { get; set; }

        /// <summary>
        /// This count is nullable, while RepeatabilityRun.TestPoints is a plain int, so copying it
        /// onto a run needs a value for null.
        /// </summary>
        public int? NumberOfRepeatabilityTestPoints { get; set; }

        public double? RepeatabilityTestLoadAsFound { get; set; }

        public double? RepeatabilityTestLoadAsLeft { get; set; }

        /// <summary>
        /// The eccentricity test loads sit in the Repeatability region, next to the repeatability
        /// loads.
        /// </summary>
        public double? EccentricityTestLoadAsFound { get; set; }

        public double? EccentricityTestLoadAsLeft { get; set; }

        /// <summary>
        /// This is one tolerance value, while RepeatabilityTest keeps separate ToleranceAsFound and
        /// ToleranceAsLeft.
        /// </summary>
        public double? RepeatabilityTolerance { get; set; }

        #endregion Repeatability

        #region Scale Condition Report

        public bool PerformScaleConditionReport { get; set; }

        /// <summary>
        /// These fields match ScaleConditionReportRun by name and type, so renaming or retyping one
        /// here needs the same change there.
        /// </summary>
        public DateTime? LastPerformedDate { get; set; }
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
        public GeneralConditionOptions? IndicatorCondition { get; set; }

        #endregion

        #region Service Recommendations

        /// <summary>
        /// Only a flag: the recommendation answers live in ServiceRecommendationsRun, and this
        /// class has no fields for them.
        /// </summary>
        public bool PerformServiceRecommendations { get; set; }

        #endregion

        #region Substitution Method

        /// <summary>
        /// Each method option has its own Use flag. WeighingPerformanceRun only reads its method
        /// when its UseSubstitutionMethod flag is true.
        /// </summary>
        public SubstitutionMethodOptions? SubstitutionMethodEccentricity { get; set; }

        public bool UseSubstitutionMethodEccentricity { get; set; }

        public SubstitutionMethodOptions? SubstitutionMethodWeighingPerformance { get; set; }

        public bool UseSubstitutionMethodWeighingPerformance { get; set; }

        /// <summary>
        /// Not nullable, unlike the test point counts, and it shares its name with
        /// WeighingPerformanceRun.NumberOfSubPoints.
        /// </summary>
        public int NumberOfSubPoints { get; set; }

        #endregion

        #region Weighing Performance

        public bool PerformWeighingPerformanceTest { get; set; }

        /// <summary>
        /// Nullable counts, whereas WeighingPerformanceRun's IncreasingTestPoints and
        /// DecreasingTestPoints are plain ints.
        /// </summary>
        public int? NumberOfWeighingPerformanceTestPoints { get; set; }

        public bool PerformDecreasingWeighingPerformanceTest { get; set; }

        public int? NumberOfDecreasingWeighingPerformanceTestPoints { get; set; }

        #endregion

        #region Additional Test Procedures

        public bool PerformAdditionalTestProcedures { get; set; }

        #endregion

        #region Data sets

        public List<TestLoadSpecificationData> EccentricityTestPoints { get; set; }

        /// <summary>
        /// This is a WeighingPerformanceReadings with as-found and as-left lists of
        /// SubstitutionTestLoad, not a list of WeighingPerformanceTestPoint.
        /// </summary>
        public WeighingPerformanceReadings WeighingPerformanceTestPoints { get; set; }

        public EccentricitySubstitutionReadings EccentricitySubstitutionPoints { get; set; }

        public List<SubstitutionMakeupSpec> SubstitutionMakeupSpecPoints { get; set; }

        #endregion


        /// <summary>
        /// Clears the inherited ShouldUse flag without any comparison; neither this method nor
        /// VerifyChanges ever sets it back to true.
        /// </summary>
        public void ForceShouldUse()
        {
            ShouldUse = false;
        }

        /// <summary>
        ///     Verify data against viewmodel changetracking
        /// </summary>
        /// <param name="viewModel"></param>
        public override void VerifyChanges(INotifyPropertyChanged viewModel)
        {
            // Resolved on every call, so ServiceLocator.Current must be set and able to provide an
            // IChangeComparerFactory before this runs.
            var factory = ServiceLocator.Current.GetInstance<IChangeComparerFactory>();
            var comparer = factory.CreateComparer<INotifyPropertyChanged, AlroLiaSpecificationData>();

            // Only a true result clears ShouldUse; otherwise the flag keeps whatever value it
            // already had.
            var hasChanges = comparer.Compare(viewModel, this);

            if (hasChanges == true)
            {
                ShouldUse = false;
            }

            // Hands the comparer back to the factory that created it, using the same type
            // arguments as the CreateComparer call.
            factory.ReleaseComparer<INotifyPropertyChanged, AlroLiaSpecificationData>(comparer);
        }
    }
}
