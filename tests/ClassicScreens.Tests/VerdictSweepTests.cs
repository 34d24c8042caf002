using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.AlroLia.ViewModels;
using NorreRo.AlroLia.ViewModels.Tests;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary> Verdicts judged on the readings of their own pass. </summary>
    [Collection("XR")]
    public class VerdictSweepTests
    {
        private static EccentricityTestViewModel Eccentricity(IOVscCertificate certificate, Options pass)
        {
            var run = (EccentricityViewModel)RuntimeHelpers.GetUninitializedObject(typeof(EccentricityViewModel));
            typeof(MiraCalBaseViewModel<IOVscCertificate>).GetProperty("CurrentCertificate").SetValue(run, certificate);
            run.StoredOption = pass;
            run.Translations = new TranslationDictionary();
            certificate.CurrentOption = pass;
            return new EccentricityTestViewModel(run, 1);
        }

        [Fact]
        public void The_as_left_eccentricity_restored_on_resume_judges_its_substitution_point_on_the_as_left_reading()
        {
            _ = XrScResumeTests.Wpf.Value;
            var certificate = ModuleHost.Certificate<IOVscCertificate>(new NorreRo.AlroLia.Installers.CertificateInstaller());
            certificate.Code = certificate.StartCode = "ALROLIA";
            certificate.LoadDsmDevice(ModuleHost.Device(60000, 20), true);
            certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Reverification;
            certificate.VehicleScaleApplicableOimlToleranceType = VehicleScaleApplicableOIMLToleranceTypes.InService;
            certificate.PerformEccentricity = true;
            certificate.Eccentricity.UseSubstitutionMethod = true;
            certificate.Eccentricity.SubstitutionMethod = SubstitutionMethodOptions.A;
            foreach (var (pass, error) in new[] { (Options.AsFound, 100.0), (Options.AsLeft, -5.0) })
            {
                var test = Eccentricity(certificate, pass);
                test.SubstitutionMethod = test.SubstitutionMethod ?? new EnumListItem<SubstitutionMethodOptions>(SubstitutionMethodOptions.A, "A");
                var point = test.SubstitutionLoads.First();
                point.TestLoad = 20000;
                point.Reading = 20000 + error;
                test.Save();
            }
            certificate.OptionsPerformed = UniqueOption.AsFoundAndAsLeft;

            var resumed = ModuleHost.Reloaded<AlroLiaCertificate>(certificate);
            resumed.LoadDsmDevice(ModuleHost.Device(60000, 20), false);
            var asLeft = Eccentricity(resumed, Options.AsLeft);
            asLeft.Restore();

            var restored = asLeft.SubstitutionLoads.First();
            Assert.Equal(19995, restored.Reading, 6);
            Assert.Equal(IndicationResult.Pass, restored.Result);
        }
    }
}
