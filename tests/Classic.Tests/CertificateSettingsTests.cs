using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace Classic.Tests
{
    public class CertificateSettingsTests
    {
        /// <summary>
        /// The device checks of GALRITIA, SSTR, PSCR, PPM and Titrator accept a device only when its model is among
        /// the item's allowable models (Titrator's: the models its equipment requirements name) (the certificate's settings, as CertificateNavigation sets them); the counters
        /// the settings screen shows are those that Dkd's device screen and FLV's sticker printing lease.
        /// </summary>
        [Fact]
        public void The_shipped_items_allow_a_new_model_and_list_the_counters_their_screens_lease()
        {
            foreach (var code in new[] { "PHIR", "SSTR", "PSCR", "PPM" })
                Assert.Contains(ClassicHost.Item(code).Settings.SpecificCertificateAllowableModels, x => x.IsModelNameMatch("A new model 9000"));
            Assert.DoesNotContain(ClassicHost.Item("TITR").Settings.SpecificCertificateAllowableModels, x => x.IsModelNameMatch("A new model 9000"));

            var dkd = ClassicHost.Item("DKS").Settings.SettingList.Cast<SpecificCertificateCounterSetting>().Single();
            Assert.Equal(("DK", 0, 999, true), (dkd.SpecificType, dkd.Minimum, dkd.Maximum, dkd.IsTechnicianSpecific));
            Assert.Equal(new[] { "FLV-Conform", "FLV-NonConform", "FLV-Initial", "FLV-Repair" },
                ClassicHost.Item("FLV").Settings.SettingList.Cast<SpecificCertificateCounterSetting>().Select(x => x.SpecificType));
        }
    }
}
