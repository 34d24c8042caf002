using System;
using System.IO;
using System.Linq;
using Castle.DynamicProxy;
using System.Reflection;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;

namespace Classic.Tests
{
    /// <summary>
    /// The program's container as Startup builds it (once per process, as the service locator allows):
    /// the registry stand-in the application config names and the core installer, with the
    /// technician's services, which the DSM utilities server answers, given as the signed-in technician. A classic certificate is then reached as
    /// CertificateNavigation reaches it: its assembly's installers, its class resolved.
    /// </summary>
    internal static class ClassicHost
    {
        private sealed class SignedInTechnician : IDsmUtilitiesWrapper
        {
            public string GetDsmUserName() => "TECH";
            public string GetUserAttributeFromDrm(string technicianNumber, string attributeName) => null;
            public string LocalUserAppDataPath { get; } = Directory.CreateTempSubdirectory("classic").FullName;
            public string LocalUserAppDataConfigPath => LocalUserAppDataPath;
            public string LocalUserAppDataSetupPath => LocalUserAppDataPath;
            public string LocalDataRootPath => LocalUserAppDataPath;
            public string ApplicationRootPath => Directory.GetCurrentDirectory();
        }

        /// <summary> The technician's profile: the titrator form and guideline numbers, dimensioning settings unset, no logo. </summary>
        private sealed class TechnicianProfile : IInterceptor
        {
            private sealed class TitratorSettings : ITitratorProjectSettings
            {
                public string FormVersion { get; set; } = "TF-2";
                public string CompactGuidelineNumber { get; set; } = "GL-CO";
                public string ExcellenceGuidelineNumber { get; set; } = "GL-EX";
            }

            private readonly TitratorSettings _titrator = new TitratorSettings();

            public void Intercept(IInvocation invocation) =>
                invocation.ReturnValue = invocation.Method.Name == "get_" + nameof(ITechnicianInfo.TitratorSettings) ? _titrator
                    : invocation.Method.ReturnType.IsValueType ? Activator.CreateInstance(invocation.Method.ReturnType)
                    : invocation.Method.ReturnType == typeof(IDimensioningProjectSettings)
                        ? new ProxyGenerator().CreateInterfaceProxyWithoutTarget(typeof(IDimensioningProjectSettings), this) : null;
        }

        /// <summary> The host's bootstrap over the container (Startup's own also installs the WPF host, which does not load here). </summary>
        private sealed class HostBootstrap : IBootstrap
        {
            public IWindsorContainer WindsorContainer { get; set; }
            public void Register(object instance) => WindsorContainer.Register(Component.For(instance.GetType()).Instance(instance));
            public void TryRegisterWithInterfaces(object instance, bool overwriteExisting = true, string overwriteComponentName = null) =>
                WindsorContainer.Register(Component.For(instance.GetType().GetInterfaces()).Instance(instance).IsDefault());
            public T Resolve<T>() => WindsorContainer.Resolve<T>();
            public void Resolve<T>(T instance) => WindsorContainer.ResolveDependencies(instance);
            public T TryResolve<T>() where T : class => WindsorContainer.Kernel.HasComponent(typeof(T)) ? Resolve<T>() : null;
            public object Resolve(Type type) => WindsorContainer.Resolve(type);
            public void Release(object instance) => WindsorContainer.Release(instance);
            public void InstallFrom(Assembly assembly) => WindsorContainer.Install(FromAssemblyOrdered.Instance(assembly));
            public void Dispose() => WindsorContainer.Dispose();
        }

        private static readonly HostBootstrap Host = new HostBootstrap();

        /// <summary>
        /// The program runs one certificate per process; each certificate here gets a new container,
        /// built as Startup and the classic flow build it (the locator keeps the one bootstrap).
        /// </summary>
        private static IBootstrap NewProcess()
        {
            var container = new WindsorContainer();
            Host.WindsorContainer = container;
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Register(Component.For<IWindsorContainer>().Instance(container), Component.For<IBootstrap>().Instance(Host),
                Component.For<IArmService>().ImplementedBy<ArmServiceStandIn>(),
                Component.For<global::PRIRONOR.TD.Contracts.Devices.IDeviceService>().UsingFactoryMethod(() =>
                    new global::PRIRONOR.TD.Contracts.Clients.Devices.Impl.DeviceServiceClient(
                        new System.ServiceModel.Channels.CustomBinding(), new System.ServiceModel.EndpointAddress("http://localhost/devices"))),
                Component.For<global::PRIRONOR.Certificates.Common.IoC.IContainer>().Instance(new NorreRo.Core.Installers.ContainerProxy()),
                Component.For<ISFS.Core.IContainer>().Instance(ISFS.Core.Container.Current),
                Component.For<IDsmUtilitiesWrapper>().Instance(new SignedInTechnician()),
                Component.For<Castle.Core.Logging.ILogger>().Instance(Castle.Core.Logging.NullLogger.Instance),
                // As the classic flow does: concrete classes that nothing registers are built on demand.
                Component.For<Castle.MicroKernel.Resolvers.ILazyComponentLoader>().ImplementedBy<NorreRo.Core.Installers.AutoResolveLazyLoader>(),
                Component.For<ITechnicianInfo>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITechnicianInfo>(new TechnicianProfile())));
            WindsorServiceLocator.Setup(container);
            if (MiracalServiceLocator.Bootstrap == null) MiracalServiceLocator.Init(Host);
            // What the core installer adds that a certificate needs (the installer itself scans the
            // WPF assembly, which does not load here).
            container.Register(Component.For<ICertificateFactory>().ImplementedBy<DefaultCertificateFactory>().LifestyleSingleton());
            // The screens' maps (to WPF view models) cannot be built where WPF does not run: the type
            // mapper takes the certificates' own profiles only.
            container.Register(Component.For<global::PRIRONOR.TypeMapping.IAutoMapperFactory>().UsingFactoryMethod(k =>
                new global::PRIRONOR.TypeMapping.AutoMapper.AutoMapperFactory(k.ResolveAll<AutoMapper.Profile>().Where(BuildsWithoutWpf).ToArray())));
            global::PRIRONOR.ValueMap.Windsor.WindsorInstallationExtender.EnableTypeMapping(container)
                .Install(FromAssemblyOrdered.Containing<global::PRIRONOR.TypeMapping.Windsor.TypeMappingWindsorInstaller>());
            container.Install(new global::PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller());
            return Host;
        }

        public static IBootstrap Bootstrap => Host;

        private static bool BuildsWithoutWpf(AutoMapper.Profile profile)
        {
            try
            {
                new global::PRIRONOR.TypeMapping.AutoMapper.AutoMapperFactory(new[] { profile });
                return true;
            }
            catch (Exception e) when (e.GetBaseException() is FileNotFoundException)
            {
                return false;
            }
        }

        /// <summary> The certificate assembly's installer run (the screens' assembly, scanned on Windows), the class resolved. </summary>
        public static T Certificate<T>(IWindsorInstaller installer)
        {
            NewProcess().WindsorContainer.Install(installer);
            return (T)Bootstrap.Resolve(typeof(T));
        }

        /// <summary> The certificates.xml item the classic flow picks for a code (the file the program ships). </summary>
        public static CertificateItem Item(string code)
        {
            using (var reader = new StreamReader("certificates.xml"))
            {
                var items = ((Certificates)new System.Xml.Serialization.XmlSerializer(typeof(Certificates)).Deserialize(reader)).Items;
                return Array.Find(items, x => x.AccectableCodes.Contains(code));
            }
        }

        /// <summary> As CertificateNavigation starts a new certificate: the item's assembly installed, its class resolved. </summary>
        public static T Certificate<T>(CertificateItem item)
        {
            NewProcess().InstallFrom(Assembly.Load(item.CertificateAssembly));
            var classAssembly = string.IsNullOrEmpty(item.CertificateClassAssembly) ? item.CertificateAssembly : item.CertificateClassAssembly;
            return (T)Bootstrap.Resolve(Assembly.Load(classAssembly).GetType(item.CertificateClass));
        }

        /// <summary> Saved and read back as a resumed certificate is: through the certificate factory. </summary>
        public static T Reloaded<T>(PRIRONOR.Certificates.Common.Models.ICertificate certificate) =>
            (T)Bootstrap.Resolve<ICertificateFactory>().Deserialize(certificate.Serialize(), typeof(T));
    }
}
