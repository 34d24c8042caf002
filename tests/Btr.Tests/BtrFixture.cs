using System;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Installer;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain;
using Xunit;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap.EnumConverting;

namespace Btr.Tests
{
    /// <summary>
    /// The BTR services as BtrModuleInstaller joins them (infrastructure, domain, application and persistence installers,
    /// the module's services), over what the host registers first (type mapping, the common Windsor services, technician,
    /// version, the device registry).
    /// </summary>
    public sealed class BtrFixture : IDisposable
    {
        /// <summary> The host's DSM utilities (a server here): the signed-in technician and his data folder. </summary>
        private sealed class SignedInTechnician : IDsmUtilitiesWrapper
        {
            public SignedInTechnician(string folder) => LocalUserAppDataPath = folder;
            public string GetDsmUserName() => "TECH";
            public string GetUserAttributeFromDrm(string technicianNumber, string attributeName) => null;
            public string LocalUserAppDataPath { get; }
            public string LocalUserAppDataConfigPath => LocalUserAppDataPath;
            public string LocalUserAppDataSetupPath => LocalUserAppDataPath;
            public string LocalDataRootPath => LocalUserAppDataPath;
            public string ApplicationRootPath => LocalUserAppDataPath;
        }

        /// <summary> The technician's BTR settings (read from the user registry's DRM by the host): ITR (percent error) on. </summary>
        private sealed class ItrSettings : PRIRONOR.Certificates.Common.Models.IBtrProjectSettings
        {
            public bool ItrFunctionalityEnabled => true;
        }

        public IWindsorContainer Container { get; } = new WindsorContainer();

        public string DataFolder { get; }

        private readonly bool _ownsFolder;

        /// <summary> What the host program registers before a module is installed. </summary>
        public static void RegisterHost(IWindsorContainer container, string dataFolder)
        {
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Register(
                Component.For<IDsmUtilitiesWrapper>().Instance(new SignedInTechnician(dataFolder)),
                Component.For<Castle.Core.Logging.ILogger>().Instance(Castle.Core.Logging.NullLogger.Instance),
                Component.For<TechnicianRecord>().Instance(new TechnicianRecord("TECH", "Tech Nician")),
                Component.For<MiracalVersion>().Instance(new MiracalVersion(System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(BtrFixture).Assembly.Location))),
                Component.For<PRIRONOR.Certificates.Common.ArmService.IArmService>().Instance(
                    new PRIRONOR.TD.Contracts.Clients.StandIns.ArmServiceStandIn(new PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder(dataFolder))),
                // what the common UI installer gives the module
                Component.For<IEnumConverter<DeviceType>>().Instance(DeviceTypeConverter.Instance),
                Component.For<PRIRONOR.Certificates.Common.Models.IBtrProjectSettings>().Instance(new ItrSettings()));
            container.Install(FromAssembly.Containing<PRIRONOR.TypeMapping.Windsor.TypeMappingWindsorInstaller>());
            container.Install(FromAssembly.Containing<PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller>());
            NorreRo.Core.WindsorServiceLocator.Setup(container);
        }

        public BtrFixture() : this(null) { }

        /// <summary> A new container (a new process) over the given data folder, which it leaves in place. </summary>
        internal BtrFixture(string dataFolder)
        {
            _ownsFolder = dataFolder == null;
            DataFolder = dataFolder ?? System.IO.Directory.CreateTempSubdirectory("btr").FullName;
            RegisterHost(Container, DataFolder);
            // what the engine gives the module: a workflow's state
            Container.Register(
                Component.For<IWorkflowStateHook>().ImplementedBy<WorkflowStateHook>(),
                Component.For<IWorkflowStateHookResolver>().AsFactory());
            Container.Install(
                FromAssembly.Containing<PRIRONOR.Certificates.BTR.Infrastructure.Installers.RootInstaller>(),
                FromAssembly.Containing<PRIRONOR.Certificates.BTR.Domain.Windsor.MainInstaller>(),
                FromAssembly.Containing<PRIRONOR.Certificates.BTR.Application.Windsor.MainInstaller>(),
                FromAssembly.Containing<PRIRONOR.Certificates.BTR.Persistence.Installers.RootInstaller>());
            Container.Register(
                Classes.FromAssemblyContaining<NorreRo.BTR.Services.MemoStoreService>().InNamespace(typeof(NorreRo.BTR.Services.MemoStoreService).Namespace, true)
                    .WithServiceAllInterfaces().LifestyleSingleton(),
                Component.For<PRIRONOR.Certificates.Shared.Infrastructure.ICertificateStoragePathProvider>().ImplementedBy<NorreRo.BTR.Settings.BtrStoragePathProvider>());
        }

        /// <summary> A 200 kg balance (d 0.01 kg) added to the certificate's devices, with its basic test. </summary>
        public DeviceTestsAggregate AddDeviceUnderTest(int deviceId)
        {
            var candidate = new WeighingDeviceCandidate
            {
                DeviceId = deviceId, UnitOfMeasure = MassUnitOfMeasure.Kilogram, Model = "XS205",
                Ranges = new[] { new WeighingDeviceRangeCandidate { RangeNumber = 1, Capacity = Numeric.Create(200m), Readability = Numeric.Create(0.01m) } }
            };
            var devices = Container.Resolve<IWeighingDevicesRepository>();
            lock (this)
            {
                var all = devices.GetWeighingDevices(default).GetAwaiter().GetResult();
                if (all.IsSuccess)
                    Assert.True(all.Value.AddWeighingDevice(candidate).IsSuccess);
                else
                    devices.AddWeighingDevices(WeighingDevicesAggregate.Create(candidate, Container.Resolve<ISpecificationFactory>(),
                        Container.Resolve<IDomainEventDispatcher>()).Value, default).GetAwaiter().GetResult();
            }
            var id = DeviceId.Create(candidate.DeviceId).Value;
            var tests = Container.Resolve<IDeviceTestsRepository>();
            Assert.True(tests.AddDeviceTestFromSpecData(id, default).GetAwaiter().GetResult().IsSuccess);
            return tests.GetDeviceTest(id, default).GetAwaiter().GetResult().Value;
        }

        public void Dispose()
        {
            Container.Dispose();
            if (_ownsFolder)
                System.IO.Directory.Delete(DataFolder, true);
        }
    }
}
