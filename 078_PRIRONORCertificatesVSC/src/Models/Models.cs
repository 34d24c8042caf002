/*
 * Defines the vehicle scale certificate's option enums and the IVsCertificate contract. That
 * contract ties the customer, the VsDevice and the VsSpecificationData together and exposes one
 * run per test kind beside its Perform flag. Several enums add alias names that reuse an earlier
 * member's value, so an alias and its original compare equal and are stored as the same number.
 */
using System;
using System.Collections.Generic;
using Castle.Core;
using PRIRONOR.Certificates.Common.Models;

// ReSharper disable once CheckNamespace

namespace PRIRONOR.Certificates.VSC.Models
{
    public enum GeneralConditionOptions
    {
        Good = 0, Acceptable = 1, Poor = 2

    }

    public enum LoadCellWiringConditionOptions
    {
        Good = 0,
        Frayed = 1,
        Corroded = 2,
        Cut = 3
    }

    public enum OptionalGeneralConditionOptions
    {
        Good = 0,
        Acceptable = 1,
        Poor = 2,
        Na = 3
    }

    public enum OptionalGeneralStateOptions
    {
        Good = 0,
        Acceptable = 1,
        NeedsRepair = 2,
        Na = 3
    }

    public enum ServiceRecommendationFrequencyOptions
    {
        OnceAWeek,
        EveryOtherWeek,
        OnceAMonth,
        Every6Weeks,
        EveryOtherMonth,
        FourTimesAYear,
        ThreeTimesAYear, TwiceAYear, Annually
    }

    public enum ServiceRecommendationRepairReplaceOptions
    {
        Repair, Replace, Na
    }

    public enum TransitionsConditionOptions
    {
        /// <summary>
        /// NeedsAdjusting takes the value 1 implicitly.
        /// </summary>
        Good = 0, NeedsAdjusting

    }

    public enum YesNoOptions
    {
        Yes = 0, No
    }

    public enum CurrentTest
    {
        /// <summary>
        /// The kinds a tolerance can be requested for. Eccentricity is included, although the
        /// certificate's point limits cover only the other three.
        /// </summary>
        Repeatability, Eccentricity, StrainLoad, Linearity
    }

    public enum ContactPosition
    {
        ServicePurchaser,
        ServiceContractReneval,
        ServiceSchedulling,
        ServiceCompliance,
        TechnicianContact,
        EndProductUser,
        ProductPurchaser,
        MainDefaultContact,
        // The positions the final screen lists.
        CompanyManager,
        Secretary,
        PurchasingAgent,
        Accountant,
        Bookkeeper,
        Stockist,
        Other
    }

    public enum CustomerContactInustry
    {
        Chemical,
        Manufacturing,
        FoodAndBeverage,
        Components,
        PharmaBioTech,
        PulpPaperTexttile,
        RawMaterials,
        Retail,
        Utilities,
        // The industries the final screen lists.
        Fm,
        Petroleum,
        MiningBased,
        Maritime,
        Pharmaceutic,
        Food,
        TradeFacility,
        Other
    }

    public enum VehicleScaleCertificateTypes
    {
        /// <summary>
        /// Implicit values run from UnitedStates 0 to Walkout 5, and each alias reuses one of them,
        /// for example NtepUs == UnitedStates and Acceptance == Maintenance == 3. Formatting a
        /// shared value may print either of its names.
        /// </summary>
        UnitedStates, Canada, Mexico,
        // The kinds of certificate the method screen lists (an acceptance certificate is the
        // maintenance one: both label their tolerances Maintenance/Acceptance).
        Maintenance, InService, Walkout,
        // The names other screens give the values above.
        NtepUs = UnitedStates, NtepCa = Canada, NomMx = Mexico, Acceptance = Maintenance
    }

    /// <summary>
    /// Walkout is 3. The aliases map InService and MaintenanceTolerance to 0 and InitialInspection
    /// and AcceptanceTolerances to 1, so a switch over this enum needs only the four original
    /// members.
    /// </summary>
    public enum VehicleScaleApplicableToleranceTypes
    {
        MaintenanceOrInService,
        Acceptance,
        CustomerSpecification,
        /// <summary>The walk-out tolerance the method screen offers as its third choice.</summary>
        Walkout,
        // The names the method screen and the header give the values above (the in-service or
        // maintenance tolerance, and the initial-inspection or acceptance tolerance).
        InService = MaintenanceOrInService,
        MaintenanceTolerance = MaintenanceOrInService,
        InitialInspection = Acceptance,
        AcceptanceTolerances = Acceptance
    }

    public enum PlatformType
    {
        /// <summary>
        /// Single and OneDeck equal SinglePlatform (0), and Multi equals MultiAxle (1).
        /// </summary>
        SinglePlatform,
        MultiAxle,
        // The names the test selection and eccentricity screens give the values above.
        Single = SinglePlatform,
        OneDeck = SinglePlatform,
        Multi = MultiAxle
    }

    /// <summary>
    /// The certificate contract for a vehicle scale, fixing the generic weighing certificate to
    /// CertificateCustomer, VsDevice and VsSpecificationData.
    /// </summary>
    public interface IVsCertificate : IWeighingCertificate<CertificateCustomer, Device.VsDevice, VsSpecificationData>
    {

        /// <summary>
        /// These are the lower and upper bounds on point counts for error of indication, strain
        /// load and repeatability. Eccentricity has no such pair here.
        /// </summary>
        int MinErrorOfIndicationTestPoints { get; }
        int MaxErrorOfIndicationTestPoints { get; }
        int MinStrainLoadTestPoints { get; }
        int MaxStrainLoadTestPoints { get; }
        int MinRepeatabilityTestPoints { get; }
        int MaxRepeatabilityTestPoints { get; }

        /// <summary>
        /// These record whether the as-found and as-left passes were carried out. The runs' Passed
        /// rules fall back from as-left to as-found readings.
        /// </summary>
        bool AsFoundPerformed { get; set; }
        bool AsLeftPerformed { get; set; }

        //Eccentricity
        bool PerformEccentricity { get; set; }
        /// <summary>
        /// DoNotWire tells the Castle container not to inject this property, so code must set the
        /// run itself. The same holds for every run below.
        /// </summary>
        [DoNotWire]
        Eccentricity.EccentricityRun Eccentricity
        {
            get;
            set;
        }

        //Error Of Indication
        bool PerformErrorOfIndication { get; set; }
        [DoNotWire]
        ErrorOfIndication.ErrorOfIndicationRun ErrorOfIndication
        {
            get;
            set;
        }

        //Repeatability
        bool PerformRepeatability { get; set; }
        [DoNotWire]
        Repeatability.RepeatabilityRun Repeatability
        {
            get;
            set;
        }

        //Strain Load
        bool PerformStrainLoad { get; set; }
        [DoNotWire]
        StrainLoad.StrainLoadRun StrainLoad
        {
            get;
            set;
        }

        bool PerformScaleConditionReport { get; set; }
        [DoNotWire]
        ScaleConditionReportRun ScaleConditionReport { get; set; }

        bool PerformServiceRecommendations { get; set; }

        [DoNotWire]
        ServiceRecommendationsRun ServiceRecommendations { get; set; }

        /// <summary>
        /// Both choices are nullable, so either may be unset independently.
        /// </summary>
        VehicleScaleCertificateTypes? VehicleScaleCertificateType { get; set; }
        VehicleScaleApplicableToleranceTypes? VehicleScaleApplicableToleranceType { get; set; }

        List<WeightEquipment> SelectedWeights { get; set; }
        string Remarks { get; set; }

        DateTime CalibrationDate { get; set; }
        DateTime NextCalibrationDate { get; set; }

        /// <summary>
        /// Unlike the runs' computed Passed properties, AllTestsPassed is a stored value that
        /// callers set.
        /// </summary>
        bool AllTestsPassed { get; set; }

        string CustomerContact { get; set; }

        string CustomerContactEmail { get; set; }
        string CustomerContactPhone { get; set; }
        ContactPosition? CustomerContactPosition { get; set; }
        CustomerContactInustry? CustomerContactInustry { get; set; }

        /// <summary>
        /// Returns a tolerance for a test load for an optional test kind. The overload below takes
        /// no test kind.
        /// </summary>
        double GetTolerence(double testLoad, CurrentTest? test);

        double GetTolerence(double testLoad);
    }
}
