using NorreRo.Core.LookupFiles;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// The weight classes Dkd's equipment screen offers under the verification annex: those whose
    /// OIML R 111 pieces for each load stay within a third of the instrument's R 76 limit.
    /// </summary>
    [Collection("Dkd")]
    public class DkdEquipmentTests
    {
        [Fact]
        public void A_class_III_scale_of_3000_intervals_may_be_verified_with_M2_weights_but_not_M3()
        {
            ModuleHost.Certificate<NorreRo.Dkd.Models.IDkdCertificate>(new NorreRo.Dkd.Installers.CertificateInstaller());

            // 30 kg in 10 g intervals: 15 g at the capacity, a third of it 5 g; M2's 20 kg + 10 kg
            // err by 4.6 g, M3's by 15 g. The intermediate classes have no 20 kg or 10 kg piece.
            Assert.Equal(new[] { "E1", "E2", "F1", "F2", "M1", "M2" },
                VerificationAllowedWeightSets.GetAllowedClasses("III", 3000, 30, "kg"));
            // The same scale read in grams.
            Assert.Equal(new[] { "E1", "E2", "F1", "F2", "M1", "M2" },
                VerificationAllowedWeightSets.GetAllowedClasses("III", 3000, 30000, "g"));
        }

        [Fact]
        public void A_scale_with_no_verification_interval_or_of_no_accuracy_class_allows_no_weights()
        {
            Assert.Empty(VerificationAllowedWeightSets.GetAllowedClasses("III", 0, 30, "kg"));
            Assert.Empty(VerificationAllowedWeightSets.GetAllowedClasses(null, 3000, 30, "kg"));
        }
    }
}
