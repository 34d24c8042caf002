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
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetDisplayMode;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionByRange;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionByRangeValue;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The WEIGHING-INSTRUMENT step (the device screen and its conveyor selection), registered by name as the module's
    /// screens installer registers them, over the application layer's real handlers, for a new device of the registry.
    /// </summary>
    public sealed class DeviceScreenTests : IDisposable
    {

        private readonly AwiccHost _first = new AwiccHost();
        private AwiccHost _host;

        public DeviceScreenTests() => _host = _first;

        public void Dispose()
        {
            if (_host != _first)
                _host.Dispose();
            _first.Dispose();
        }

        /// <summary> Device 42 as a user's registry gives it (manufacturer, asset number and e left empty), new certificate created. </summary>
        private async Task NewCertificate(params AutomaticWeighing.Range[] ranges)
        {
            _first.RegistryDevice(ranges);
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
        }

        private Task<DeviceInfoDto> Stored() => _host.Mediator.Send(new GetDeviceQuery());

        /// <summary>
        /// A 2000 g device (d 0.5 g, no e): the screen opens on its conveyor, and the high resolution display with its
        /// value, chosen on the screen, is stored once (the reload after each change no longer sends the reloaded values
        /// back as new changes, which looped) and saved.
        /// </summary>
        [Fact]
        public async Task The_device_screen_opens_on_the_first_conveyor_and_stores_the_chosen_high_resolution()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 2000m, DValue = 0.5m });
            // The program's folder holds the shipped lookup files (the temperature coefficients among them).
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
            Assert.Same(screen.ConveyorSelectionViewModel.Conveyors.Single(), screen.ConveyorSelectionViewModel.SelectedConveyor.Value);
            screen.DisplayMode.Value = DeviceDisplayMode.HighResolution;
            screen.HighResolution.Value = 0.01m;

            Assert.True(screen.IsValid);
            Assert.True(await screen.Save(CancellationToken.None));
            var stored = await Stored();
            Assert.Equal(("HighResolution", 0.01m), (stored.DisplayMode, stored.HighResolution));
        }

        /// <summary> The temperature range the device screen stores reads back with the device it reloads. </summary>
        [Fact]
        public async Task The_stored_temperature_range_reads_back_with_the_device()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m });

            AwiccHost.Ok(await _host.Mediator.Send(new SetTemperatureRangeCommand(new TemperatureRangeDto
            {
                TemperatureUnitOfMeasure = "°C", TemperatureCoefficient = 0.5m, TemperatureRangeOnSite = RangedNumeric.Create(Numeric.Create(10m))
            })));

            var stored = (await Stored()).TemperatureRange;
            Assert.Equal((0.5m, 10m, "°C"), (stored.TemperatureCoefficient, stored.TemperatureRangeOnSite.Value.RoundedValue, stored.TemperatureUnitOfMeasure));
        }

        /// <summary>
        /// A 3000 g device of two ranges (1500 g d 0.5 g, 3000 g d 1 g): high resolution per range is switched on while
        /// no range has a value yet, the ranges' values are entered one by one, and they read back when the certificate
        /// is resumed in a new process.
        /// </summary>
        [Fact]
        public async Task High_resolutions_per_range_are_entered_one_by_one_and_come_back_on_resume()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 1500m, DValue = 0.5m }, new AutomaticWeighing.Range { Number = 2, Capacity = 3000m, DValue = 1m });
            AwiccHost.Ok(await _host.Mediator.Send(new SetDisplayModeCommand("HighResolution")));

            AwiccHost.Ok(await _host.Mediator.Send(new SetHighResolutionValueByRangeCommand(true)));
            AwiccHost.Ok(await _host.Mediator.Send(new SetHighResolutionValueByRangeValueCommand(0.05m, 1, 1)));
            AwiccHost.Ok(await _host.Mediator.Send(new SetHighResolutionValueByRangeValueCommand(0.1m, 2, 1)));
            AwiccHost.Ok(await _host.Mediator.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(_host.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));

            _host = new AwiccHost(_first.Root);
            AwiccHost.Ok(await _host.Mediator.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));
            var stored = await Stored();
            Assert.True(stored.HighResolutionByRange);
            Assert.Equal(new decimal?[] { 0.05m, 0.1m }, stored.Conveyors.Single().Ranges.Select(r => r.HighResolutionValue));
        }

        /// <summary>
        /// A device of two conveyors that both have a range 1 (d 0.1 g and d 0.5 g), high resolution per range: the value
        /// entered on the second conveyor's range is stored on that range only, not on the first conveyor's range 1.
        /// </summary>
        [Fact]
        public async Task A_range_high_resolution_entered_on_one_conveyor_is_stored_on_that_conveyor_only()
        {
            _first.RegistryDevice();
            using (var file = File.Create(Path.Combine(_first.Root, "automaticWeighing", "42.xml")))
                new XmlSerializer(typeof(AutomaticWeighing.Device)).Serialize(file, new AutomaticWeighing.Device
                {
                    AutomaticWeighingType = AutomaticWeighingType.Check, Class = "XIII_1",
                    MassUnitOfMeasure = MassUnitOfMeasure.Gram, SpeedUnitOfMeasure = SpeedUnitOfMeasure.MetersPerMinute, LengthUnitOfMeasure = LengthUnitOfMeasure.Millimeter,
                    Conveyors = new[]
                    {
                        new AutomaticWeighing.Conveyor { Number = 1, Ranges = new[] { new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m } } },
                        new AutomaticWeighing.Conveyor { Number = 2, Ranges = new[] { new AutomaticWeighing.Range { Number = 1, Capacity = 3000m, DValue = 0.5m } } }
                    },
                    Lanes = new[] { new AutomaticWeighing.Lane { Number = 1 } }
                });
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new SetDisplayModeCommand("HighResolution")));
            AwiccHost.Ok(await _host.Mediator.Send(new SetHighResolutionValueByRangeCommand(true)));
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

            screen.ConveyorSelectionViewModel.Conveyors.Single(c => c.Number == 2).AvailableDeviceCapacities.Single().HighResolutionValue.Value = 0.2m;

            var stored = await Stored();
            for (var i = 0; i < 100 && stored.Conveyors.All(c => c.Ranges.Single().HighResolutionValue == null); i++)
            {
                await Task.Delay(20);
                stored = await Stored();
            }
            Assert.Equal(new decimal?[] { null, 0.2m }, stored.Conveyors.OrderBy(c => c.Number).Select(c => c.Ranges.Single().HighResolutionValue));
        }
    }
}
