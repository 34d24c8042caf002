using System.Linq;
using NorreRo.Core;
using NorreRo.Core.LookupFiles;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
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

        /// <summary>
        /// The weight-set attributes the equipment screen's add-weight-set popup offers (its view models need WPF: asked
        /// as it asks them): the OIML type, R 111's classes under it and its one weight system; E1 and E2 sets without
        /// conventional masses are errors, others unchecked; a new F1 set starts with the 1-2-2-5 pieces from 1 g to
        /// 1 kg: (1 + 2 + 2 + 5) x (1 + 10 + 100) g + 1000 g = 2.11 kg in 13 pieces.
        /// </summary>
        [Fact]
        public void A_weight_set_is_offered_the_R_111_classes_and_a_new_one_starts_with_its_default_pieces()
        {
            // The lookups' root is the program's folder (the CLV tests' set-up registers it).
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            ModuleHost.Certificate<NorreRo.Dkd.Models.IDkdCertificate>(new NorreRo.Dkd.Installers.CertificateInstaller());

            Assert.Equal(new[] { "OIML" }, WeightEquipment.WeightSetTypes);
            Assert.Equal(new[] { "E1", "E2", "F1", "F2", "M1", "M1-2", "M2", "M2-3", "M3" }, WeightEquipment.GetWeightSetClasses("OIML"));
            Assert.Equal(new[] { "Metric" }, WeightEquipment.GetWeightSystems("OIML"));
            Assert.Equal(new[] { "kg", "g", "mg" }, WeightEquipment.GetUnitsOfMeasure("OIML"));
            Assert.Equal(Severity.Error, WeightEquipment.CMVValidationSeverity("E2"));
            Assert.Null(WeightEquipment.CMVValidationSeverity("F1"));
            Assert.True(WeightEquipment.MayWeightClassBeCombineWithOters("M1"));

            var pieces = Proxy.Current.Get<IWeightSetDefaultsProcess>().GetDefaultNominals("F1");
            Assert.Equal(13, pieces.Count);
            Assert.Equal(2110, pieces.Sum(), 9);
        }
    }
}
