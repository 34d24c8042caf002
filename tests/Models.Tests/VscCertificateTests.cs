using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Classic.Tests;
using NorreRo.Core;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.VSC.Models;
using PRIRONOR.Certificates.VSC.Models.Eccentricity;
using PRIRONOR.Certificates.VSC.Models.ErrorOfIndication;
using Xunit;

namespace Models.Tests
{
    /// <summary> VSC: the vehicle scale certificate as its certificates.xml item starts it. </summary>
    public class VscCertificateTests
    {
        /// <summary>
        /// A maintenance certificate of a 60 t scale (d = 20 kg, class IIIL): the tolerance of a load
        /// from the shipped lookup (Handbook 44: 1 d up to 500 d, 3 d from 1001 d to 1500 d), an as-found eccentricity, error of indication (its second point out of
        /// tolerance) and repeatability stored as their screens store them, the summary computed (the
        /// certificate fails; uncertainty from the eccentricity spread, the readability and the test
        /// weights at the error-of-indication loads), saved and read back (the tolerance lookup wired again).
        /// </summary>
        [Fact]
        public void A_failed_error_of_indication_fails_the_certificate_and_its_summary_is_read_back()
        {
            var item = ClassicHost.Item("VSC");
            Assert.Equal(new[] { "Method", "Device", "DeviceDetails", "TestSelection", "Eccentricity", "ErrorOfIndication", "StrainLoad", "Repeatability", "Final" },
                item.Screens.Items.Select(s => s.Name));
            Assert.All(item.Screens.Items, s => Assert.NotNull(
                Assembly.Load(s.ViewModelAssembly).GetType(s.ViewModel)?.GetConstructor(new[] { typeof(IVsCertificate), typeof(string) })));
            var certificate = Start(item, 20);
            Assert.Equal(20, certificate.GetTolerence(10000));
            Assert.Equal(60, certificate.GetTolerence(20020, CurrentTest.Eccentricity));

            certificate.PerformEccentricity = true;
            var eccentricity = new EccentricityTest { Position = 1, TestLoad = 10000d, Tolerance = 20d };
            foreach (var (position, near, far) in new[] { (1, 10000d, 10020d), (2, 9980d, 10000d) })
                eccentricity.Positions.Add(new EccentricityPosition
                {
                    PositionNumber = position,
                    NearAsFound = new EccentricityReading { Reading = near, Result = IndicationResult.Pass },
                    FarAsFound = new EccentricityReading { Reading = far, Result = IndicationResult.Pass },
                });
            eccentricity.Analysis.AsFound = new AnalysisResultReading { RangeOfResults = 40d, Tolerance = 20d, Result = IndicationResult.Pass };
            certificate.Eccentricity.Tests.Add(eccentricity);
            certificate.PerformErrorOfIndication = true;
            foreach (var (point, load, reading, result) in new[] { (1, 10000d, 10000d, IndicationResult.Pass), (2, 20000d, 20060d, IndicationResult.Fail) })
                certificate.ErrorOfIndication.Test.TestPoints.Add(new ErrorOfIndicationTestPoint
                {
                    TestPoint = point, TestLoad = load,
                    AsFound = new ErrorOfIndicationReading { Reading = reading, Deviation = reading - load, Tolerance = certificate.GetTolerence(load), Result = result },
                });
            certificate.PerformRepeatability = true;
            certificate.Repeatability.Test.TestLoad = 20000d;
            certificate.Repeatability.Test.Tolerance = 40d;
            certificate.Repeatability.Test.MaximumError = 20d;
            certificate.SelectedWeights = new List<WeightEquipment> { new WeightEquipment { Class = "M1" } };
            certificate.SaveSummaryInformation(Options.AsFound);

            Assert.False(certificate.AllTestsPassed);
            var reloaded = ClassicHost.Reloaded<VsCertificate>(certificate);
            Assert.False(reloaded.AllTestsPassed);
            Assert.True(reloaded.Eccentricity.Passed);
            Assert.True(reloaded.Repeatability.Test.Passed);
            Assert.False(reloaded.ErrorOfIndication.Test.Passed);
            Assert.Equal(new[] { 0d, 60 }, reloaded.ErrorOfIndication.Test.TestPoints.Select(x => x.AsFound.Deviation.ActualValue));
            Assert.Equal(VehicleScaleCertificateTypes.Maintenance, reloaded.VehicleScaleCertificateType);
            Assert.Equal(20, reloaded.GetTolerence(10000));
            Assert.Equal(40 / Math.Sqrt(12), reloaded.UncertaintyAsFound.EccentricityComponent, 9);
            Assert.Equal(20 / Math.Sqrt(12), reloaded.UncertaintyAsFound.ReadabilityComponent, 9);
            Assert.Equal(0.5 / Math.Sqrt(3), reloaded.UncertaintyAsFound.WeightsComponentMin, 9);
            Assert.Equal(Math.Sqrt(1600d / 12 + 400d / 12 + 0.25d / 3), reloaded.UncertaintyAsFound.NonLoadDependent, 9);
        }

        /// <summary> The acceptance (initial inspection) tolerance is half the maintenance one. </summary>
        [Fact]
        public void An_acceptance_tolerance_is_half_the_maintenance_one()
        {
            var certificate = Start(ClassicHost.Item("VSC"), 20);
            Assert.Equal(40, certificate.GetTolerence(20000));
            certificate.VehicleScaleApplicableToleranceType = VehicleScaleApplicableToleranceTypes.Acceptance;
            Assert.Equal(20, certificate.GetTolerence(20000));
        }

        /// <summary>
        /// The technician may untick the eccentricity test: the summary then leaves its part out of the uncertainty
        /// (readability 20 / sqrt 12, M1 weights at 10 t 0.5 / sqrt 3) and the certificate passes on its error of indication.
        /// </summary>
        [Fact]
        public void A_summary_without_an_eccentricity_test_leaves_its_part_out_of_the_uncertainty()
        {
            var certificate = Start(ClassicHost.Item("VSC"), 20);
            certificate.PerformEccentricity = false;
            certificate.PerformErrorOfIndication = true;
            certificate.ErrorOfIndication.Test.TestPoints.Add(new ErrorOfIndicationTestPoint
            {
                TestPoint = 1, TestLoad = 10000d,
                AsFound = new ErrorOfIndicationReading { Reading = 10000d, Deviation = 0d, Tolerance = certificate.GetTolerence(10000d), Result = IndicationResult.Pass },
                AsLeft = new ErrorOfIndicationReading { Reading = 10000d, Deviation = 0d, Tolerance = certificate.GetTolerence(10000d), Result = IndicationResult.Pass },
            });
            certificate.SelectedWeights = new List<WeightEquipment> { new WeightEquipment { Class = "M1" } };
            certificate.SaveSummaryInformation(Options.AsLeft);

            Assert.True(certificate.AllTestsPassed);
            Assert.Equal(0, certificate.UncertaintyAsFound.EccentricityComponent);
            Assert.Equal(Math.Sqrt(400d / 12 + 0.25d / 3), certificate.UncertaintyAsFound.NonLoadDependent, 9);
            Assert.Equal(Math.Sqrt(400d / 12 + 0.25d / 3), certificate.UncertaintyAsLeft.NonLoadDependent, 9);
        }

        /// <summary>
        /// A Mexican certificate counts the load in verification intervals (e = 50 kg), not in divisions: a class III
        /// scale's 20 t are 1000 d (Handbook 44's 2 d = 40 kg) or 400 e (R 76's 1 e in service = 50 kg).
        /// </summary>
        [Fact]
        public void A_mexican_certificate_counts_the_load_in_verification_intervals()
        {
            var certificate = Start(ClassicHost.Item("VSC"), 50, "III");
            Assert.Equal(40, certificate.GetTolerence(20000));
            certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Mexico;
            Assert.Equal(50, certificate.GetTolerence(20000));
        }

        internal static VsCertificate Start(CertificateItem item, double verificationInterval, string deviceClass = "IIIL")
        {
            var certificate = ClassicHost.Certificate<VsCertificate>(item);
            certificate.Name = item.Name;
            certificate.Code = item.Code;
            certificate.RegisterStartCode("VSC", false);
            var deviceId = (int)(DateTime.UtcNow.Ticks % 1000000000);
            certificate.LoadDsmDevice(new Device
            {
                Id = deviceId, SerialNumber = "VS-" + deviceId, ModelName = "T70", ModelType = "Weighing",
                Customer = new Customer { Id = 3, LocationNumber = "L-3", Name = "Quarry" },
                DeviceConfigurationWeighingData = new DeviceConfigurationWeighing
                {
                    Capacity1 = 60000, D1 = 20, E1 = (decimal)verificationInterval, Ranges = 1, Class = deviceClass, InstrumentType = "SR", UnitOfMeasure = "kg",
                },
            }, true);
            // As the method screen stores them.
            certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Maintenance;
            certificate.VehicleScaleApplicableToleranceType = VehicleScaleApplicableToleranceTypes.InService;
            return certificate;
        }
    }
}
