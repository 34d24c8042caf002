using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.AWICC.Screens.Conditions;
using NorreRo.AWICC.Screens.Device;
using NorreRo.AWICC.Screens.Device.ViewModel;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;

namespace AwiccScreens.Tests
{
    /// <summary> The device screen (as in DeviceScreenTests) driven as a user, then resumed in a new process. </summary>
    public sealed class DeviceResumeTests : IDisposable
    {

        private readonly AwiccHost _first = new AwiccHost();
        private AwiccHost _host;

        public DeviceResumeTests() => _host = _first;

        public void Dispose()
        {
            if (_host != _first)
                _host.Dispose();
            _first.Dispose();
        }

        /// <summary> A new certificate of device 42 with these ranges, its device screen opened. </summary>
        private async Task<DeviceViewModel> OpenScreen(params AutomaticWeighing.Range[] ranges)
        {
            using (var file = File.Create(Path.Combine(_first.Root, "automaticWeighing", "42.xml")))
                new XmlSerializer(typeof(AutomaticWeighing.Device)).Serialize(file, new AutomaticWeighing.Device
                {
                    AutomaticWeighingType = AutomaticWeighingType.Check, Class = "XIII_1",
                    MassUnitOfMeasure = MassUnitOfMeasure.Gram, SpeedUnitOfMeasure = SpeedUnitOfMeasure.MetersPerMinute, LengthUnitOfMeasure = LengthUnitOfMeasure.Millimeter,
                    Conveyors = new[] { new AutomaticWeighing.Conveyor { Number = 1, Ranges = ranges } },
                    Lanes = new[] { new AutomaticWeighing.Lane { Number = 1 } }
                });
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            Directory.CreateDirectory(Path.Combine(_first.Root, "LookupFiles"));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "LookupFiles", "TemperatureCoefficient.xml"), Path.Combine(_first.Root, "LookupFiles", "TemperatureCoefficient.xml"));
            _host.Container.Register(
                Component.For<IWizardViewModel, DeviceViewModel>().ImplementedBy<DeviceViewModel>().Named("WEIGHING-INSTRUMENT").LifestyleTransient(),
                Component.For<ConveyorViewModel>().LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<ConveyorSelectionViewModel>().Named("DEVICE-CONVEYOR-SELECTION").LifestyleTransient(),
                Component.For<DeviceCapacityViewModel>().LifestyleTransient(),
                Component.For<IDeviceInfoViewModelFactory>().AsFactory(),
                Component.For<DeviceTranslations>(), Component.For<CommonValidationTranslations>(), Component.For<TemperatureValidationTranslations>(),
                Component.For<IDialogService>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDialogService>(new Unused())));
            var screen = (DeviceViewModel)_host.Container.Resolve<IWizardViewModel>("WEIGHING-INSTRUMENT");
            await screen.Initialize(CancellationToken.None);
            return screen;
        }

        /// <summary>
        /// The 600 g device (d 0.1 g, e 0.1 g), the AWI its own control instrument: a high resolution not finer than d is
        /// refused; the high resolution flags the screen offers (dynamic tests, package calibration) and the speed unit
        /// flag, chosen on the screen, come back on resume.
        /// </summary>
        [Fact]
        public async Task The_flags_chosen_on_the_device_screen_come_back_on_resume()
        {
            var screen = await OpenScreen(new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m });
            screen.DisplayMode.Value = DeviceDisplayMode.HighResolution;
            screen.HighResolution.Value = 0.1m;
            Assert.False(screen.IsValid);
            screen.HighResolution.Value = 0.01m;
            screen.UseHighResolutionForDynamicTests.Value = true;
            screen.UseHighResolutionForPackageCalibrationTests.Value = true;
            screen.ConfiguredSpeedNotInSpeedUnits.Value = true;
            Assert.True(await screen.Save(CancellationToken.None));
            AwiccHost.Ok(await _host.Mediator.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(_host.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));

            _host = new AwiccHost(_first.Root);
            AwiccHost.Ok(await _host.Mediator.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));
            var stored = await _host.Mediator.Send(new GetDeviceQuery());
            Assert.Equal((true, true, true), (stored.UseHighResolutionForDynamicTests, stored.UseHighResolutionForPackageCalibrationTests, stored.ConfiguredSpeedNotInSpeedUnits));
        }

        /// <summary>
        /// The 3000 g device of two ranges: a per-range high resolution not finer than the range's d is refused on that
        /// range's entry only, and a finer one then clears it.
        /// </summary>
        [Fact]
        public async Task A_refused_range_high_resolution_shows_on_that_range_until_a_finer_one_is_taken()
        {
            var screen = await OpenScreen(new AutomaticWeighing.Range { Number = 1, Capacity = 1500m, DValue = 0.5m }, new AutomaticWeighing.Range { Number = 2, Capacity = 3000m, DValue = 1m });
            screen.DisplayMode.Value = DeviceDisplayMode.HighResolution;
            screen.HighResolutionByRange.Value = true;
            var ranges = screen.ConveyorSelectionViewModel.Conveyors.Single().AvailableDeviceCapacities;

            ranges[1].HighResolutionValue.Value = 1m;
            Assert.False(ranges[1].HighResolutionValue.IsValid);
            Assert.True(ranges[0].HighResolutionValue.IsValid);

            ranges[1].HighResolutionValue.Value = 0.1m;
            Assert.True(ranges[1].HighResolutionValue.IsValid);
            Assert.Equal(0.1m, (await _host.Mediator.Send(new GetDeviceQuery())).Conveyors.Single().Ranges.Single(r => r.Number == 2).HighResolutionValue);
        }
    }
}
