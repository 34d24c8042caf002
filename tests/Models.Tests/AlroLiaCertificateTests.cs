using System;
using System.Collections.Generic;
using System.Linq;

using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.ALROLIA.Models.Eccentricity;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using Classic.Tests;
using NorreRo.Core;
using Xunit;

namespace Models.Tests
{
    public class AlroLiaCertificateTests
    {
        /// <summary>
        /// The vehicle scale calibration as its certificates.xml item starts it on a 60 t scale
        /// (d = 20 kg, class III, reverification, in service): the tolerance of a load from the shipped lookup (R 76's 0.5 d up to 500 d, doubled in service), an as-found eccentricity
        /// and a failed repeatability stored as their screens store them, the summary computed
        /// (the certificate fails; uncertainty from the eccentricity spread, the readability and
        /// the test weights), saved and read back.
        /// </summary>
        [Fact]
        public void A_failed_repeatability_fails_the_certificate_and_its_summary_is_read_back()
        {
            var item = ClassicHost.Item("ALROLIA");
            Assert.Equal(new[] { "Method", "Device", "DeviceDetails", "TestSelection", "ScaleConditionReport", "Eccentricity", "WeighingPerformance",
                "Repeatability", "Decision", "Eccentricity", "WeighingPerformance", "Repeatability", "AdditionalProcedures", "ServiceRecommendations", "Final" },
                item.Screens.Items.Select(s => s.Name));
            var certificate = Start(item);
            Assert.Equal(20, certificate.GetTolerance(10000));

            certificate.PerformEccentricity = true;
            var eccentricity = certificate.Eccentricity.Test;
            eccentricity.UseMidSpanPositions = true;
            foreach (var (position, reading) in new[] { (1, 10000d), (2, 10020d), (3, 9980d) })
                eccentricity.Positions.Add(new EccentricityPosition { PositionNumber = position, MidAsFound = new EccentricityReading { Reading = reading, Result = IndicationResult.Pass } });
            eccentricity.Analysis.AsFound = new AnalysisResultReading { RangeOfResults = 20d, Tolerance = 20d, Result = IndicationResult.Pass };
            certificate.PerformRepeatability = true;
            certificate.Repeatability.Test.AsFoundPassed = false;
            certificate.Repeatability.Test.MaximumErrorAsFound = 30d;
            certificate.SelectedWeights = new List<WeightEquipment> { new WeightEquipment { Class = "M1" } };
            certificate.SaveSummaryInformation(Options.AsFound);

            Assert.False(certificate.AllTestsPassed);
            var reloaded = ClassicHost.Reloaded<AlroLiaCertificate>(certificate);
            Assert.False(reloaded.AllTestsPassed);
            Assert.True(reloaded.Eccentricity.Test.Passed);
            Assert.False(reloaded.Repeatability.Test.Passed);
            Assert.Equal(new[] { 10000d, 10020, 9980 }, reloaded.Eccentricity.Test.Positions.Select(x => x.MidAsFound.Reading.ActualValue));
            Assert.Equal(40 / Math.Sqrt(12), reloaded.UncertaintyAsFound.EccentricityComponent, 9);
            Assert.Equal(20 / Math.Sqrt(12), reloaded.UncertaintyAsFound.ReadabilityComponent, 9);
            Assert.Equal(Math.Sqrt(1600d / 12 + 400d / 12), reloaded.UncertaintyAsFound.NonLoadDependent, 9);
        }

        /// <summary>
        /// The shipped R 76 bands of class III on initial verification: 1 d from 501 d to 2000 d, 1.5 d past it; in
        /// service (the method screen's choice, also named OIML R76 "2x table 10") twice the table.
        /// </summary>
        [Fact]
        public void The_tolerance_steps_by_band_and_doubles_in_service()
        {
            var certificate = Start(ClassicHost.Item("ALROLIA"));
            certificate.VehicleScaleApplicableOimlToleranceType = VehicleScaleApplicableOIMLToleranceTypes.InitialVerification;
            Assert.Equal(20, certificate.GetTolerance(20000));
            Assert.Equal(30, certificate.GetTolerance(40020));
            Assert.Equal(0, certificate.GetTolerance(-20));
            certificate.VehicleScaleApplicableOimlToleranceType = VehicleScaleApplicableOIMLToleranceTypes.InService;
            Assert.Equal(60, certificate.GetTolerance(40020));
        }

        /// <summary>
        /// The weighing performance loads give the test weights' part: the smallest load the load
        /// independent uncertainty, the largest the load dependent one, and C the slope between them.
        /// </summary>
        [Fact]
        public void The_uncertainty_slope_runs_from_the_smallest_to_the_largest_weighing_load()
        {
            var certificate = Start(ClassicHost.Item("ALROLIA"));
            var result = certificate.UncertaintyCalculations.GetUncertainty(new[] { 10000d, 10000 }, new[] { 40000d, 10000, 20000 }, 20, new[] { "M1", "M3", "X" });
            Assert.Equal(0, result.EccentricityComponent);
            Assert.Equal(5 / Math.Sqrt(3), result.WeightsComponentMin, 9);
            Assert.Equal(20 / Math.Sqrt(3), result.WeightsComponentMax, 9);
            Assert.Equal((result.LoadDependent - result.NonLoadDependent) / 40000, result.C, 12);
        }

        /// <summary>
        /// The eccentricity screen stores its substitution pair as a test load and a SUB load; the
        /// analysis reads the test load as the mass load and keeps both through a reload.
        /// </summary>
        [Fact]
        public void The_substitution_analysis_takes_the_test_load_point_as_the_mass_load()
        {
            var certificate = Start(ClassicHost.Item("ALROLIA"));
            certificate.PerformEccentricity = true;
            var test = certificate.Eccentricity.Test;
            test.SubstitutionPointsAnalysis.AsFound.Add(new SubstitutionPointsReading { PointNumber = 1, SubstitutionLoadType = SubstitutionLoadTypes.TestLoad, TestLoad = 20000d, Reading = 20020d });
            test.SubstitutionPointsAnalysis.AsFound.Add(new SubstitutionPointsReading { PointNumber = 2, SubstitutionLoadType = SubstitutionLoadTypes.SUB, IsSUBLoad = true, SubstitutionLoad = 19990d });
            test.AssignSubstitutionValues(Options.AsFound);

            var analysis = ClassicHost.Reloaded<AlroLiaCertificate>(certificate).Eccentricity.Test.SubstitutionPointsAnalysis;
            Assert.Equal(20020d, analysis.MassLoad.ReadingAsFound.ActualValue);
            Assert.Equal(19990d, analysis.SubLoad.SubstitutionLoadAsFound.ActualValue);
            Assert.Equal(SubstitutionLoadTypes.TestLoad, analysis.AsFound[0].SubstitutionLoadType);
        }

        internal static AlroLiaCertificate Start(CertificateItem item)
        {
            var certificate = ClassicHost.Certificate<AlroLiaCertificate>(item);
            certificate.Name = item.Name;
            certificate.Code = item.Code;
            certificate.RegisterStartCode("ALROLIA", false);
            var deviceId = (int)(DateTime.UtcNow.Ticks % 1000000000);
            certificate.LoadDsmDevice(new Device
            {
                Id = deviceId, SerialNumber = "VS-" + deviceId, ModelName = "T70", ModelType = "Weighing",
                Customer = new Customer { Id = 3, LocationNumber = "L-3", Name = "Quarry" },
                DeviceConfigurationWeighingData = new DeviceConfigurationWeighing
                {
                    Capacity1 = 60000, D1 = 20, E1 = 20, Ranges = 1, Class = "III", InstrumentType = "SR", UnitOfMeasure = "kg",
                },
            }, true);
            certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Reverification;
            certificate.VehicleScaleApplicableOimlToleranceType = VehicleScaleApplicableOIMLToleranceTypes.InService;
            return certificate;
        }
    }
}
