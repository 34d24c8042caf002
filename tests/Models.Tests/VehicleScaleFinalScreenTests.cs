using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Classic.Tests;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.VSC.Models;
using PRIRONOR.Certificates.VSC.Models.Eccentricity;
using PRIRONOR.Certificates.VSC.Models.ErrorOfIndication;
using Xunit;

namespace Models.Tests
{
    /// <summary>
    /// ALROLIA's and VSC's final screens save a new certificate that no screen put weights on (neither item has a
    /// weights screen): the screen's values written back, the summary computed, the certificate complete with its
    /// checksum, and read back.
    /// </summary>
    public class VehicleScaleFinalScreenTests
    {
        /// <summary>
        /// ALROLIA with repeatability only (eccentricity unticked), as found and as left: both uncertainties from the
        /// readability alone (20 / √12).
        /// </summary>
        [Fact]
        public void Alrolia_final_screen_saves_a_certificate_without_eccentricity()
        {
            var certificate = AlroLiaCertificateTests.Start(ClassicHost.Item("ALROLIA"));
            certificate.PerformRepeatability = true;
            certificate.Repeatability.Test.AsFoundPassed = true;
            certificate.AsFoundPerformed = true;
            certificate.AsLeftPerformed = true;

            var final = Final<NorreRo.AlroLia.ViewModels.FinalViewModel>(certificate);
            final.CalibrationDate = certificate.CalibrationDate;
            final.NextCalibrationDate = certificate.CalibrationDate.AddYears(1);
            final.SaveWithoutNavigation();

            var reloaded = ClassicHost.Reloaded<AlroLiaCertificate>(certificate);
            Assert.True(reloaded.Complete);
            Assert.Equal(final.ChecksumValue, reloaded.Checksum);
            Assert.True(reloaded.AllTestsPassed);
            Assert.Empty(reloaded.SelectedWeights);
            Assert.Equal(20 / Math.Sqrt(12), reloaded.UncertaintyAsFound.NonLoadDependent, 9);
            Assert.Equal(20 / Math.Sqrt(12), reloaded.UncertaintyAsLeft.NonLoadDependent, 9);
        }

        /// <summary>
        /// VSC with an eccentricity and an error of indication performed as found: uncertainty from the spread
        /// (40 / √12) and the readability (20 / √12), no weights part.
        /// </summary>
        [Fact]
        public void Vsc_final_screen_saves_a_certificate_no_screen_put_weights_on()
        {
            var certificate = VscCertificateTests.Start(ClassicHost.Item("VSC"), 20);
            certificate.PerformEccentricity = true;
            var eccentricity = new EccentricityTest { Position = 1, TestLoad = 10000d, Tolerance = 20d };
            eccentricity.Positions.Add(new EccentricityPosition
            {
                PositionNumber = 1,
                NearAsFound = new EccentricityReading { Reading = 10020d, Result = IndicationResult.Pass },
                FarAsFound = new EccentricityReading { Reading = 9980d, Result = IndicationResult.Pass },
            });
            eccentricity.Analysis.AsFound = new AnalysisResultReading { RangeOfResults = 40d, Tolerance = 20d, Result = IndicationResult.Pass };
            certificate.Eccentricity.Tests.Add(eccentricity);
            certificate.AsFoundPerformed = true;
            certificate.PerformErrorOfIndication = true;
            certificate.ErrorOfIndication.Test.TestPoints.Add(new ErrorOfIndicationTestPoint
            {
                TestPoint = 1, TestLoad = 20000d,
                AsFound = new ErrorOfIndicationReading { Reading = 20020d, Deviation = 20d, Tolerance = certificate.GetTolerence(20000d), Result = IndicationResult.Pass },
            });

            var final = Final<NorreRo.Vsc.ViewModels.FinalViewModel>(certificate);
            final.CalibrationDate = certificate.CalibrationDate;
            final.NextCalibrationDate = certificate.CalibrationDate.AddYears(1);
            final.SaveWithoutNavigation();

            var reloaded = ClassicHost.Reloaded<VsCertificate>(certificate);
            Assert.True(reloaded.Complete);
            Assert.Equal(final.ChecksumValue, reloaded.Checksum);
            Assert.Equal(UniqueOption.Test, reloaded.OptionsPerformed);
            Assert.True(reloaded.AllTestsPassed);
            Assert.Equal(0, reloaded.UncertaintyAsFound.WeightsComponentMax);
            Assert.Equal(Math.Sqrt(1600d / 12 + 400d / 12), reloaded.UncertaintyAsFound.NonLoadDependent, 9);
        }

        /// <summary>
        /// The final screen as its screen factory hands it over: its constructor and initialization need WPF, which
        /// does not load here, so it is built without them with its certificate set.
        /// </summary>
        private static T Final<T>(object certificate) where T : MiraCalBaseViewModel
        {
            var screen = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            var type = typeof(T);
            while (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(MiraCalBaseViewModel<>)) type = type.BaseType;
            type.GetProperty("CurrentCertificate").SetValue(screen, certificate);
            return screen;
        }
    }
}
