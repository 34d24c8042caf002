using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using Castle.MicroKernel.Registration;
using ClassicScreens.Tests;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PCC.ViewModels;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement;
using NorreRo.PCC.ViewModels.Conductivity;
using NorreRo.PCC.ViewModels.Conductivity.M800M300ISM;
using NorreRo.PCC.ViewModels.Conductivity.M800M300ISM.ConfigProfiles;
using NorreRo.PCC.ViewModels.Customer;
using NorreRo.PCC.ViewModels.Factories;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models;
using Xunit;
using static Classic.Tests.PccNavigationTests;

namespace Classic.Tests
{
    public class PccM800Tests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary> The M800's conductivity model as ConductivityDisplayModelFactory builds it for the pass (its constructor needs WPF), on the screen asking for it. </summary>
        private sealed class Relays : IConductivityDisplayModelFactory
        {
            public IConductivityDisplayModel CreateDisplayModel(IPCCCertificate certificate, string screenName, Options showOptions, IScreenChildFactory screenChildFactory, ConductivityVM parentVm) =>
                (showOptions == Options.AsFound ? PccConductivityTests.Conductivity<M800M300ISMConductivityProfileAsFound>((PCCCertificate)certificate, null)
                    : PccConductivityTests.Conductivity<M800M300ISMConductivityProfileAsLeft>((PCCCertificate)certificate, null)).DisplayModel.With("_parentVm", parentVm);
        }

        /// <summary>
        /// The process's navigation as its constructor leaves it (the constructor first hands the window the item's WPF
        /// view map) and the certificate registered as it registers it; the program's screen factory builds the screens.
        /// </summary>
        internal static CertificateNavigation Navigation(PCCCertificate certificate)
        {
            PccConductivityTests.Register(certificate);
            ClassicHost.Bootstrap.WindsorContainer.Register(Component.For<IConductivityDisplayModelFactory>().Instance(new Relays()).IsDefault());
            ClassicHost.Bootstrap.TryRegisterWithInterfaces(certificate);
            var navigation = (CertificateNavigation)CertificateNavigation.Current;
            void Set(string field, object value) => typeof(CertificateNavigation).GetField(field, Members).SetValue(navigation, value);
            Set("_cert", ClassicHost.Item("PCC"));
            Set("_screenEntities", new Dictionary<NorreRo.Core.Screen, MiraCalBaseViewModel>());
            Set("_assemblies", new Dictionary<string, Assembly>());
            Set("_currentScreen", null);
            typeof(CertificateNavigation).GetProperty("UpdateCurrentContext", Members).SetValue(navigation, (Action<MiraCalBaseViewModel>)(_ => { }));
            return navigation;
        }

        internal static T Current<T>(CertificateNavigation navigation) where T : MiraCalBaseViewModel
        {
            var node = typeof(CertificateNavigation).GetField("_currentScreen", Members).GetValue(navigation);
            var item = node.GetType().GetProperty("Value").GetValue(node);
            return (T)item.GetType().GetProperty("Entity").GetValue(item);
        }

        /// <summary> The screen's Next (its first step clears WPF's keyboard focus): refused unless the screen can move on, then saved, logged and left. </summary>
        internal static void Next(CertificateNavigation navigation)
        {
            var screen = Current<MiraCalBaseViewModel>(navigation);
            screen.Validate();
            Assert.True(screen.CanMoveNext(null), screen.GetType().Name + ": " + string.Join(", ", screen.Messages.Select(x => x.Key)));
            var moving = (MiraCalBaseViewModel.VoidDelegate)typeof(MiraCalBaseViewModel).GetField("OnMovingNext", Members).GetValue(screen);
            typeof(MiraCalBaseViewModel).GetMethod("SaveAndContinue", Members).Invoke(screen, new object[] { (Action)(() => moving()), (Action)navigation.MoveNext, NavigationDirection.Next });
        }

        /// <summary> A new analyser of the model at its own customer location. </summary>
        internal static Device NewDevice(int id, string model, string serialNumber, string customer) => new Device
        {
            Id = (int)(DateTime.UtcNow.Ticks % 1000000000) + id, ModelName = model, ModelType = "Analyzer", Manufacturer = "OEM", SerialNumber = serialNumber,
            Customer = new Customer { Id = 595 + id, LocationNumber = (595 + id).ToString(), Name = customer },
        };

        /// <summary> The navigation with the program's own conductivity display model factory and the given calibration display models. </summary>
        internal static CertificateNavigation Navigation(PCCCertificate certificate, ICalibrationDisplayModelFactory calibration)
        {
            var navigation = Navigation(certificate);
            ClassicHost.Bootstrap.WindsorContainer.Register(
                Component.For<IConductivityDisplayModelFactory>().ImplementedBy<ConductivityDisplayModelFactory>().Named(Guid.NewGuid().ToString()).IsDefault(),
                Component.For<ICalibrationDisplayModelFactory>().Instance(calibration).Named(Guid.NewGuid().ToString()).IsDefault());
            return navigation;
        }

        /// <summary> The decision screen's choice, then its Next. </summary>
        internal static void Decide(CertificateNavigation navigation, DecisionVM.DecisionType choice)
        {
            var decision = Assert.IsType<DecisionVM>(Current<MiraCalBaseViewModel>(navigation));
            decision.Decision = decision.AllDecisionTypes.Single(x => x.Value == choice);
            Next(navigation);
        }

        /// <summary> Suspended at the decision, then the queued file resumed in a new container through the navigation the walk builds. </summary>
        internal static (PCCCertificate, CertificateNavigation) SuspendedAndResumed(CertificateNavigation navigation, PCCCertificate certificate, Device device, Func<PCCCertificate, CertificateNavigation> walk)
        {
            Decide(navigation, DecisionVM.DecisionType.Suspend);
            Assert.Equal("Suspended", Queued(certificate).Status);
            var file = new XmlDocument();
            file.Load(Queued(certificate).FilePath);
            var resumed = Start(device, file);
            navigation = walk(resumed);
            navigation.ResumeCertificate();
            return (resumed, navigation);
        }

        /// <summary> The confirmation's first result, saved and closed: the queue entry is completed; the certificate as filed. </summary>
        internal static PCCCertificate Confirmed(CertificateNavigation navigation, PCCCertificate certificate)
        {
            var confirmation = Assert.IsType<ConfirmationVM>(Current<MiraCalBaseViewModel>(navigation));
            confirmation.CalibrationResult = confirmation.AllResultTypes.First();
            confirmation.SaveAndClose(null);
            Assert.Equal("Completed", Queued(certificate).Status);
            return ClassicHost.Reloaded<PCCCertificate>(certificate);
        }

        /// <summary>
        /// A new M800 analyser (MTPP002) as its certificates.xml item runs it through the navigation: customer, the
        /// as-found relays (a closed relay read above its limit, an open one below), then the decision (it has no
        /// calibration screen, as it has no calibration display model); suspended there and resumed in a new container,
        /// its relays come back, As Left gives the as-left channels (one read above, one below its simulated value) and
        /// then the confirmation, which completes it.
        /// </summary>
        [Fact]
        public void An_M800_runs_from_its_customer_past_its_missing_calibration_screens_to_a_completed_confirmation()
        {
            _ = WpfNames.Given.Value;
            var device = NewDevice(8, "MTPP002", "9802", "Mill");
            var certificate = Start(device);
            var navigation = Navigation(certificate);
            navigation.StartCertificate();
            Current<CustomerVM>(navigation).CustomerContactName = "Eva";
            Next(navigation);
            var relays = (M800M300ISMConductivityVM)Current<ConductivityVM>(navigation).DisplayModel;
            relays.ReadingsCount = relays.AllReadingsCount.Single(x => x.Value == 6);
            var readings = relays.RelayReadings.SelectMany(g => g.RelayReadings).ToList();
            readings.ForEach(r => r.RelayReadingValue = r.State == RelayState.Closed ? 0.8m : 21m);
            readings[0].RelayReadingValue = 1.2m;
            readings[1].RelayReadingValue = 19m;
            Assert.Equal(new IndicationResult?[] { IndicationResult.Fail, IndicationResult.Fail, IndicationResult.Pass, IndicationResult.Pass }, readings.Take(4).Select(r => r.ResultValue));
            Next(navigation);
            (var resumed, navigation) = SuspendedAndResumed(navigation, certificate, device, Navigation);
            Next(navigation);
            var found = (M800M300ISMConductivityVM)Current<ConductivityVM>(navigation).DisplayModel;
            Assert.Equal(readings.Select(r => r.RelayReadingValue), found.RelayReadings.SelectMany(g => g.RelayReadings).Select(r => r.RelayReadingValue));
            Next(navigation);
            Decide(navigation, DecisionVM.DecisionType.AsLeft);
            var channels = (M800M300ISMConductivityVM)Current<ConductivityVM>(navigation).DisplayModel;
            channels.ReadingsCount = channels.AllReadingsCount.Single(x => x.Value == 1);
            var rows = channels.ChannelReadings.SelectMany(g => g.ChannelReadings).ToList();
            rows.ForEach(r => (r.UoM, r.SimulatedValue, r.ActualReadingValue) = (r.AllUoM.First(), 10m, 10m));
            rows[0].ActualReadingValue = 10.1m;
            rows[1].ActualReadingValue = 9.9m;
            Next(navigation);
            var saved = Confirmed(navigation, resumed);
            Assert.True(saved.Complete);
            Assert.Equal(new[] { "Customer", "Conductivity", "Decision", "Conductivity" }, saved.Screens.Select(s => s.Name));
            Assert.Null(saved.CalibrationAsFound);
            Assert.Equal(rows.Select(r => r.ResultValue), saved.ConductivityAsLeft.Channels.Select(r => r.ResultValue));
        }
    }
}
