using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Castle.MicroKernel.Registration;
using NorreRo.Core.ViewModels;
using NorreRo.XrSc.Installers;
using NorreRo.XrSc.ViewModels;
using NorreRo.XrSc.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.XrSc.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// XrSc's answer screens on a resume: answered and saved, the certificate read back as a new process reads it,
    /// the screens restored as the navigation restores each logged screen, then saved again.
    /// </summary>
    [Collection("XR")]
    public class XrScResumeTests
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary> The WPF names given (WpfNames) and the screens' translations, none installed here. </summary>
        internal static readonly Lazy<bool> Wpf = new Lazy<bool>(() =>
        {
            _ = WpfNames.Given.Value;
            ModuleHost.Container.Register(Component.For<ITranslationManager>().Instance(new WpfNames.English()));
            return true;
        });

        /// <summary> A screen of the certificate (its constructor needs WPF: built without it, as far as its restore and save need). </summary>
        internal static T Screen<T, TCertificate>(TCertificate certificate) where T : MiraCalBaseViewModel<TCertificate>
            where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
        {
            var screen = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            typeof(T).GetProperty("Tests", Members)?.SetValue(screen, new List<BaseTestViewModel<TCertificate>>());
            typeof(MiraCalBaseViewModel<TCertificate>).GetField("<CurrentCertificate>k__BackingField", Members).SetValue(screen, certificate);
            typeof(BaseValidatingViewModel).GetField("localMessages", Members).SetValue(screen, new ObservableCollection<NorreRo.Core.Models.Message>());
            screen.Language = new WpfNames.English();
            return screen;
        }

        private static T Screen<T>(IXrScCertificate certificate) where T : MiraCalBaseViewModel<IXrScCertificate> => Screen<T, IXrScCertificate>(certificate);

        internal static void Save(MiraCalBaseViewModel screen) => screen.GetType().GetMethod("Save", Members).Invoke(screen, null);

        [Fact]
        public void A_resumed_inspection_shows_and_keeps_its_stored_answers()
        {
            _ = Wpf.Value;
            // The diagrams' lookups' root is the program's folder (the CLV tests' set-up registers it).
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var module = ModuleHost.Certificate<IXrScCertificate>(new CertificateInstaller());
            module.Code = module.StartCode = "XRSC";
            module.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            var first = ModuleHost.Reloaded<XrScCertificate>(module);
            first.CertificateId = "TECH-001-XRSC";
            var initial = Screen<InitialTestsViewModel>(first);
            var general = Screen<GeneralTestingProceduresViewModel>(first);
            var specific = Screen<SpecificTestingProceduresViewModel>(first);
            var radiation = Screen<RadiationMeasurementsViewModel>(first);
            foreach (var screen in new MiraCalBaseViewModel[] { initial, general, specific, radiation })
                screen.InitializeViewModel();
            initial.CabinetInitialCondition = PassFailOptions.Fail;
            initial.CabinetComments = "Door seal worn";
            general.KeyActuatedControl = YesNoOptions.No;
            specific.Kv = "160";
            specific.CurtainCondition = CurtainConditionOptions.Unsatisfactory;
            specific.UnsatisfactoryDescription = "Torn curtain";
            var readings = (RadiationMeasurementsTestViewModel)radiation.GetTests().Single();
            readings.SelectedDiagram = "Cabinet";
            readings.Measurements[1].Reading = 0.3;
            foreach (var screen in new MiraCalBaseViewModel[] { initial, general, specific, radiation })
                Save(screen);

            var resumed = ModuleHost.Reloaded<XrScCertificate>(first);
            initial = Screen<InitialTestsViewModel>(resumed);
            general = Screen<GeneralTestingProceduresViewModel>(resumed);
            specific = Screen<SpecificTestingProceduresViewModel>(resumed);
            radiation = Screen<RadiationMeasurementsViewModel>(resumed);
            foreach (var screen in new MiraCalBaseViewModel[] { initial, general, specific, radiation })
                screen.Restore(Options.None);
            readings = (RadiationMeasurementsTestViewModel)radiation.GetTests().Single();

            Assert.Equal(PassFailOptions.Fail, initial.CabinetInitialConditionItem?.Value);
            Assert.Equal("Door seal worn", initial.CabinetComments);
            Assert.Equal(YesNoOptions.No, general.KeyActuatedControlItem?.Value);
            Assert.Equal("160", specific.Kv);
            Assert.Equal(CurtainConditionOptions.Unsatisfactory, specific.CurtainConditionItem?.Value);
            Assert.True(specific.UnsatisfactorySelected);
            Assert.Equal(new double?[] { null, 0.3 }, readings.Measurements.Take(2).Select(m => m.Reading));
            foreach (var screen in new MiraCalBaseViewModel[] { initial, general, specific, radiation })
                Save(screen);
            Assert.Equal(PassFailOptions.Fail, resumed.InitialTests.CabinetInitialCondition);
            Assert.Equal("Door seal worn", resumed.InitialTests.CabinetComments);
            Assert.Equal(YesNoOptions.No, resumed.GeneralTestingProcedures.KeyActuatedControl);
            Assert.Equal("Torn curtain", resumed.SpecificTestingProcedures.UnsatisfactoryDescription);
            Assert.Equal(0.3, resumed.RadiationMeasurements.Measurements[1].Reading);
        }

        /// <summary> The final screen of a certificate that holds remarks shows them, so its save keeps them. </summary>
        [Fact]
        public void The_final_screen_shows_the_stored_remarks_and_its_save_keeps_them()
        {
            _ = Wpf.Value;
            var module = ModuleHost.Certificate<IXrScCertificate>(new CertificateInstaller());
            module.Code = module.StartCode = "XRSC";
            module.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            module.Remarks = "Shield replaced";
            var final = Screen<FinalViewModel>(module);
            final.InitializeViewModel();
            Assert.Equal("Shield replaced", final.Remarks);
            Save(final);
            Assert.Equal("Shield replaced", module.Remarks);
        }
    }
}
