/*
 * Defines the vehicle-scale certificate contract on top of IWeighingCertificate with its customer,
 * device and specification types. Each test pairs a Perform flag with a run object; the pass
 * flags, skip flags, certificate and tolerance types and selected weights steer which tests apply,
 * and GetTolerance maps a test load to its tolerance.
 */
using System;
using System.Collections.Generic;
using Castle.Core;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.ALROLIA.Models.Eccentricity;
using PRIRONOR.Certificates.ALROLIA.Models.Repeatability;
using PRIRONOR.Certificates.ALROLIA.Models.Specification;
using PRIRONOR.Certificates.ALROLIA.Models.WeighingPerformance;

namespace PRIRONOR.Certificates.ALROLIA.Models
{
    public interface IOVscCertificate : IWeighingCertificate<CertificateCustomer, AlroLiaDevice, AlroLiaSpecificationData>
    {
        /// <summary>
        /// Bounds on how many increasing, decreasing and repeatability test points a run may hold.
        /// </summary>
        int MinWeighingPerformanceIncreasingTestPoints { get; }
        int MaxWeighingPerformanceIncreasingTestPoints { get; }
        int MinWeighingPerformanceDecreasingTestPoints { get; }
        int MaxWeighingPerformanceDecreasingTestPoints { get; }
        int MinRepeatabilityTestPoints { get; }
        int MaxRepeatabilityTestPoints { get; }

        bool AsFoundPerformed { get; set; }
        bool AsLeftPerformed { get; set; }

        //Eccentricity Properties
        bool PerformEccentricity { get; set; }
        /// <summary>
        /// Castle's DoNotWire attribute keeps a Castle container from filling this property by
        /// property injection, so the run object has to be assigned by code.
        /// </summary>
        [DoNotWire()]
        EccentricityRun Eccentricity { get; set; }

        //Performance Properties
        bool PerformWeighingPerformance { get; set; }
        [DoNotWire()]
        WeighingPerformanceRun WeighingPerformance { get; set; }

        //Repeatability properties
        bool PerformRepeatability { get; set; }
        [DoNotWire()]
        RepeatabilityRun Repeatability { get; set; }

        //Scale Condition Report Properties
        bool PerformScaleConditionReport { get; set; }
        [DoNotWire()]
        ScaleConditionReportRun ScaleConditionReport { get; set; }

        //Service Recommendation Properties
        bool PerformServiceRecommendations { get; set; }
        [DoNotWire()]
        ServiceRecommendationsRun ServiceRecommendations { get; set; }

        //Additional Test Procedures Properties
        bool PerformAdditionalTestProcedures { get; set; }
        [DoNotWire()]
        AdditionalTestProceduresRun AdditionalTestProcedures { get; set; }

        /// <summary>
        /// Nullable, so null means no choice yet; IApplicableTolerancesProcess.GetMultiplier takes
        /// both types non-nullable, so a value is needed before passing them there.
        /// </summary>
        VehicleScaleCertificateTypes? VehicleScaleCertificateType { get; set; }
        VehicleScaleApplicableOIMLToleranceTypes? VehicleScaleApplicableOimlToleranceType { get; set; }

        List<WeightEquipment> SelectedWeights { get; set; }
        string FormNumber { get; set; }
        string VerifierId { get; set; }
        string ServiceProviderLogo { get; set; }
        bool AllTestsPassed { get; set; }
        string Remarks { get; set; }
        DateTime CalibrationDate { get; set; }
        DateTime NextCalibrationDate { get; set; }
        List<MPEChangePoint> MPEChangePoints { get; set; }

        bool SkipToServiceRecommendations { get; set; }

        bool SkipAsFoundWeighingPerformance { get; set; }

        [DoNotWire()]
        GenericTranslatableItem<string> TranslatedProcedureStatement { get; set; }

        string CustomerContact { get; set; }

        string CustomerContactEmail { get; set; }

        string CustomerContactPhone { get; set; }

        ContactPosition? CustomerContactPosition { get; set; }

        CustomerContactIndustry? CustomerContactInustry { get; set; }

        /// <summary>
        /// Both overloads turn a test load into a tolerance; the second also takes a verification
        /// value.
        /// </summary>
        double GetTolerance(double testLoad);

        double GetTolerance(double testLoad, double verification);
    }
}
