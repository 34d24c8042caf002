using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Serialization;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services;
using PRIRONOR.Certificates.AWICC.Infrastructure.Installer;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models.FsmSettings;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Clients.Devices.Impl;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TD.Contracts.Tokens;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;

namespace Awicc.Tests
{
    /// <summary>
    /// The device a new AWICC certificate is created for, as 056's installer registers its service: the
    /// registry record (the registry stand-in over a data folder) joined with the device service's data.
    /// </summary>
    public sealed class DeviceOfNewCertificateTests : IDisposable
    {
        /// <summary> The host's device service client factory, over the same data folder. </summary>
        internal sealed class DeviceServiceFactory : IServiceClientFactory<IDeviceService>
        {
            private readonly DataFolder _folder;
            public DeviceServiceFactory(DataFolder folder) => _folder = folder;
            public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }
            public Castle.Core.Logging.ILogger Logger { get; set; }
            public IDeviceService CreateClient(Uri serviceUri, Binding binding = null) => CreateClient();
            public IDeviceService CreateClient() => new DeviceServiceClient(new BasicHttpBinding(), new EndpointAddress("http://localhost/devices"), _folder);
            public void ReleaseClient(IDeviceService client) { }
        }

        /// <summary> The host's DSM utilities and report settings (servers and FSM settings here): none needed by these cases. </summary>
        private sealed class Unset : Castle.DynamicProxy.IInterceptor
        {
            public void Intercept(Castle.DynamicProxy.IInvocation invocation) => invocation.ReturnValue = null;
        }

        private readonly string _folder = Directory.CreateTempSubdirectory("awicc").FullName;
        private readonly WindsorContainer _container = new WindsorContainer();

        public DeviceOfNewCertificateTests()
        {
            var data = new DataFolder(_folder);
            var proxies = new Castle.DynamicProxy.ProxyGenerator();
            _container.Register(
                Component.For<IServiceClientFactory<IArmService>>().Instance(new ArmServiceStandInClientFactory(data)),
                Component.For<IServiceClientFactory<IDeviceService>>().Instance(new DeviceServiceFactory(data)),
                Component.For<IDsmUtilitiesWrapper>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IDsmUtilitiesWrapper>(new Unset())),
                Component.For<IServiceProviderReportSettings>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IServiceProviderReportSettings>(new Unset())),
                Component.For<MiracalVersion>().Instance(new MiracalVersion(FileVersionInfo.GetVersionInfo(typeof(DeviceOfNewCertificateTests).Assembly.Location))));
            _container.Install(new InfrastructureInstaller());

            data.WriteList("devices.xml", "Devices", new[]
            {
                new Device { Id = 42, CustomerId = 7, ModelType = "Checkweigher", ModelName = "C35", SerialNumber = "SN-42", Building = "Hall 2" },
                new Device { Id = 43, CustomerId = 7, ModelName = "C31", SerialNumber = "SN-43" }
            });
            Directory.CreateDirectory(Path.Combine(_folder, "automaticWeighing"));
            using var file = File.Create(Path.Combine(_folder, "automaticWeighing", "42.xml"));
            new XmlSerializer(typeof(AutomaticWeighing.Device)).Serialize(file, new AutomaticWeighing.Device
            {
                AutomaticWeighingType = AutomaticWeighingType.Check, Class = "XIII(1)",
                MassUnitOfMeasure = MassUnitOfMeasure.Gram, SpeedUnitOfMeasure = SpeedUnitOfMeasure.MetersPerMinute, LengthUnitOfMeasure = LengthUnitOfMeasure.Millimeter,
                Conveyors = new[]
                {
                    new AutomaticWeighing.Conveyor
                    {
                        Number = 1,
                        Ranges = new[] { new AutomaticWeighing.Range { Number = 1, Capacity = 600, DValue = 0.1m }, new AutomaticWeighing.Range { Number = 2, Capacity = 3000, DValue = 0.5m } }
                    }
                },
                Lanes = new[] { new AutomaticWeighing.Lane { Number = 1 }, new AutomaticWeighing.Lane { Number = 2 } }
            });
        }

        public void Dispose()
        {
            _container.Dispose();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void The_registry_record_is_joined_with_the_automatic_weighing_data()
        {
            var device = _container.Resolve<IAutomaticWeighingDeviceService>().GetDevice(42);

            Assert.Equal(("SN-42", "C35", "Hall 2"), (device.SerialNumber, device.ModelName, device.Location.Building));
            Assert.Equal(("Checkweigher", "XIII(1)", "g"), (device.AutomaticWeighingType, device.Class, device.MassUnitOfMeasure));
            Assert.Equal(2, device.NumberOfLanes);
            var conveyor = Assert.Single(device.Conveyors);
            Assert.Equal("MultipleRange", conveyor.InstrumentType);
            Assert.Equal(new decimal?[] { 0.1m, 0.5m }, new[] { conveyor.Ranges[0].D, conveyor.Ranges[1].D });
        }

        [Fact]
        public void A_device_without_automatic_weighing_data_is_not_found()
        {
            Assert.Null(_container.Resolve<IAutomaticWeighingDeviceService>().GetDevice(43));
        }
    }
}
