using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using ClassicScreens.Tests;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.Processes.Implementations;
using NorreRo.Core.ViewModels;
using NorreRo.PCC;
using NorreRo.PCC.ViewModels;
using NorreRo.PCC.ViewModels.Conductivity;
using NorreRo.PCC.ViewModels.Conductivity.M800M300ISM;
using NorreRo.PCC.ViewModels.Conductivity.M800M300ISM.ConfigProfiles;
using NorreRo.PCC.ViewModels.Factories;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.UtilitiesService;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using static Classic.Tests.PccNavigationTests;

namespace Classic.Tests
{
    public class PccConductivityTests
    {
        /// <summary> The screen factory's reading groups and rows as it builds them (their constructors need WPF): on the parent handed to it, a group named, editable. </summary>
        private sealed class Rows : IInterceptor
        {
            private readonly PCCCertificate _certificate;
            public Rows(PCCCertificate certificate) => _certificate = certificate;
            public void Intercept(IInvocation invocation)
            {
                var row = (MiraCalBaseViewModel)typeof(PccNavigationTests).GetMethod(nameof(Screen), BindingFlags.Static | BindingFlags.NonPublic)
                    .MakeGenericMethod(invocation.Method.ReturnType).Invoke(null, new object[] { _certificate, null });
                row.With("_parentVm", invocation.Arguments[0]).IsEditingEnabled = true;
                if (invocation.Arguments.Length > 1)
                    invocation.Method.ReturnType.GetProperty("Section").SetValue(row, invocation.Arguments[1]);
                invocation.ReturnValue = row;
            }
        }

        /// <summary>
        /// What the program registers that the screen's profiles take (its singletons, the core's language and formats),
        /// and the screen factory's rows as it hands them (their constructors need WPF).
        /// </summary>
        internal static void Register(PCCCertificate certificate) => ClassicHost.Bootstrap.WindsorContainer.Register(
            Component.For<IProxy>().Instance(Proxy.Current), Component.For<ICertificateNavigation>().UsingFactoryMethod(() => CertificateNavigation.Current, false),
            Component.For<ILanguageInstance>().Instance(new WpfNames.English()).Named("language"),
            Component.For<IDateTimeFormatProvider>().ImplementedBy<FSMDateTimeFormatProvider>().Named("formats"),
            Component.For<IUtilitiesService>().Instance(new UtilitiesServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("pcc").FullName))),
            Component.For<IScreenChildFactory>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IScreenChildFactory>(
                new Rows(certificate))).IsDefault());

        /// <summary> The conductivity screen of a pass with the M800's display model, as ConductivityDisplayModelFactory builds it for the pass. </summary>
        internal static ConductivityVM Conductivity<TProfile>(PCCCertificate certificate, string options) where TProfile : IViewModelConfigProfile<M800M300ISMConductivityVM>
        {
            var screen = Screen<ConductivityVM>(certificate, options);
            screen.Translations = new TranslationDictionary();
            var profiles = ClassicHost.Bootstrap.Resolve<IViewModelConfigProfileFactory>();
            var model = Screen<M800M300ISMConductivityVM>(certificate).With("_parentVm", screen).With("_configProfileFactory", profiles)
                .With("_screenChildFactory", ClassicHost.Bootstrap.Resolve<IScreenChildFactory>());
            profiles.CreateConfigProfile<TProfile, M800M300ISMConductivityVM>().ApplyProfile(model);
            return screen.With("DisplayModel", model);
        }

        /// <summary>
        /// A new M800 analyser's conductivity test as its certificates.xml item runs it: as found four relays are
        /// chosen and their rows built (one closed and one open relay just off their limits, judged failed); after the
        /// decision, as left two channels, whose empty rows keep the screen from moving on until they are read (one
        /// above and one below its simulated value); both saved, the confirmation closes the certificate, and resumed
        /// in a new process the screens of its logged passes show the readings again.
        /// </summary>
        [Fact]
        public void An_M800_reads_relays_as_found_and_channels_as_left_and_a_resume_restores_them()
        {
            _ = WpfNames.Given.Value;
            var device = new Device
            {
                Id = (int)(DateTime.UtcNow.Ticks % 1000000000) + 5, ModelName = "MTPP001", ModelType = "Analyzer", SerialNumber = "9801",
                Customer = new Customer { Id = 602, LocationNumber = "602", Name = "Plant" },
            };
            var certificate = Start(device);
            Register(certificate);
            Assert.Equal(PCCSupportedDeviceModel.MTPP001, certificate.Device.DeviceModel);
            var asFound = Enter(Conductivity<M800M300ISMConductivityProfileAsFound>(certificate, "AsFound"));
            var relays = (M800M300ISMConductivityVM)asFound.DisplayModel;
            relays.ReadingsCount = relays.AllReadingsCount.Single(x => x.Value == 4);
            var readings = relays.RelayReadings.SelectMany(g => g.RelayReadings).ToList();
            Assert.Equal(8, readings.Count);
            readings.ForEach(r => r.RelayReadingValue = r.State == RelayState.Closed ? 0.5m : 25m);
            readings[0].RelayReadingValue = 1m;
            readings[1].RelayReadingValue = 20m;
            Assert.Equal(new IndicationResult?[] { IndicationResult.Fail, IndicationResult.Fail, IndicationResult.Pass, IndicationResult.Pass }, readings.Take(4).Select(r => r.ResultValue));
            Assert.Equal(Options.AsFound, asFound.StoredOption);
            Leave(asFound);
            Decide(Enter(Screen<DecisionVM>(certificate)), DecisionVM.DecisionType.AsLeft);

            var asLeft = Enter(Conductivity<M800M300ISMConductivityProfileAsLeft>(certificate, "AsLeft"));
            var channels = (M800M300ISMConductivityVM)asLeft.DisplayModel;
            channels.ReadingsCount = channels.AllReadingsCount.Single(x => x.Value == 2);
            var rows = channels.ChannelReadings.SelectMany(g => g.ChannelReadings).ToList();
            Assert.Equal(8, rows.Count);
            Assert.False(asLeft.IsValid);
            rows.ForEach(r => (r.UoM, r.SimulatedValue, r.ActualReadingValue) = (r.AllUoM.First(), 10m, 10m));
            rows[0].ActualReadingValue = 10.1m;
            rows[1].ActualReadingValue = 9.9m;
            Assert.Equal(new IndicationResult?[] { IndicationResult.Fail, IndicationResult.Fail, IndicationResult.Pass }, rows.Take(3).Select(r => r.ResultValue));
            Assert.True(asLeft.IsValid);
            Leave(asLeft);
            Complete(certificate);

            var resumed = Start(device, certificate.Serialize());
            Register(resumed);
            var logged = resumed.Screens.Where(s => s.Name == "Conductivity").Select(s => s.Option).ToArray();
            Assert.Equal(new[] { Options.AsFound, Options.AsLeft }, logged);
            var found = Conductivity<M800M300ISMConductivityProfileAsFound>(resumed, "AsFound");
            found.Restore(logged[0]);
            Assert.Equal(readings.Select(r => r.RelayReadingValue), ((M800M300ISMConductivityVM)found.DisplayModel).RelayReadings.SelectMany(g => g.RelayReadings).Select(r => r.RelayReadingValue));
            var left = Conductivity<M800M300ISMConductivityProfileAsLeft>(resumed, "AsLeft");
            left.Restore(logged[1]);
            var restored = ((M800M300ISMConductivityVM)left.DisplayModel).ChannelReadings.SelectMany(g => g.ChannelReadings).ToList();
            Assert.Equal(rows.Select(r => (r.UoM.Value, r.ActualReadingValue, r.ResultValue)), restored.Select(r => (r.UoM?.Value, r.ActualReadingValue, r.ResultValue)));
        }
    }
}
