using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using NorreRo.Core.ViewModels;
using NorreRo.FLV.Installers;
using NorreRo.FLV.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    [Collection("FLV")]
    public class FlvModulesVerdictTests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// FLV's modules screen (its constructor needs WPF: built as its screen factory hands it over)
        /// with one module row per answer (set past the row's setter: the warning it shows for No needs
        /// PresentationCore, which does not load here), saved as leaving it saves it.
        /// </summary>
        private static IFLVCertificate Saved(params YesNo[] answers)
        {
            var module = ModuleHost.Certificate<IFLVCertificate>(new CertificateInstaller());
            module.Code = module.StartCode = "FLV";
            module.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            var certificate = ModuleHost.Reloaded<FLVCertificate>(module);
            var screen = (ModulesViewModel)RuntimeHelpers.GetUninitializedObject(typeof(ModulesViewModel));
            typeof(MiraCalBaseViewModel<IFLVCertificate>).GetProperty("CurrentCertificate").SetValue(screen, certificate);
            typeof(MiraCalBaseViewModel).GetProperty("ScreenName").SetValue(screen, "Modules");
            screen.Translations = new TranslationDictionary();
            typeof(ModulesViewModel).GetField("<Modules>k__BackingField", Members).SetValue(screen, new ObservableCollection<ModuleViewModel>());
            foreach (var answer in answers)
            {
                var row = new ModuleViewModel(screen);
                typeof(ModuleViewModel).GetField("_conform", Members).SetValue(row, row.YesNo.Single(x => x.Value == answer));
                screen.Modules.Add(row);
            }
            typeof(ModulesViewModel).GetMethod("Save", Members).Invoke(screen, null);
            return certificate;
        }

        [Fact]
        public void A_module_answered_No_makes_the_certificate_non_conform_and_modules_all_answered_Yes_do_not()
        {
            var conform = Saved(YesNo.Yes, YesNo.Yes);
            Assert.False(conform.IsNonConform);
            Assert.Empty(conform.Failures);

            var nonConform = Saved(YesNo.Yes, YesNo.No);
            Assert.True(nonConform.IsNonConform);
            Assert.Equal("MarkedNonConform", Assert.Single(nonConform.Failures).Message);
            Assert.Equal(YesNo.Yes, nonConform.Device.Modules[1].NonConform);
        }
    }
}
