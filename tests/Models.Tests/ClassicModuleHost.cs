using System;
using System.IO;
using System.Reflection;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts.Clients.StandIns;

namespace Models.Tests
{
    /// <summary>
    /// The program's container as far as a classic certificate needs it (the core installer itself
    /// scans the WPF assembly, which does not load here): a new container per certificate, as the
    /// program runs one certificate per process, with the registry stand-in over the data folder the
    /// test config names, the signed-in technician, the certificate factory, the shared serializers
    /// and the module containers the modules' registries fill. A certificate is then reached as
    /// CertificateNavigation reaches it from its certificates.xml item.
    /// </summary>
    internal static class ClassicModuleHost
    {
        private sealed class SignedInTechnician : IDsmUtilitiesWrapper
        {
            public string GetDsmUserName() => "TECH";
            public string GetUserAttributeFromDrm(string technicianNumber, string attributeName) => null;
            public string LocalUserAppDataPath { get; } = Directory.CreateTempSubdirectory("classic-group2").FullName;
            public string LocalUserAppDataConfigPath => LocalUserAppDataPath;
            public string LocalUserAppDataSetupPath => LocalUserAppDataPath;
            public string LocalDataRootPath => LocalUserAppDataPath;
            public string ApplicationRootPath => LocalUserAppDataPath;
        }

        /// <summary> The technician's profile: every setting unset. </summary>
        private sealed class TechnicianProfile : IInterceptor
        {
            public void Intercept(IInvocation invocation) =>
                invocation.ReturnValue = invocation.Method.ReturnType.IsValueType ? Activator.CreateInstance(invocation.Method.ReturnType)
                    : invocation.Method.ReturnType == typeof(IDimensioningProjectSettings)
                        ? new ProxyGenerator().CreateInterfaceProxyWithoutTarget(typeof(IDimensioningProjectSettings), this) : null;
        }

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

        public static IBootstrap Bootstrap => Host;

        private static void NewProcess()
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
                Component.For<IDsmUtilitiesWrapper>().Instance(new SignedInTechnician()),
                Component.For<ITechnicianInfo>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITechnicianInfo>(new TechnicianProfile())),
                Component.For<ICertificateFactory>().ImplementedBy<DefaultCertificateFactory>().LifestyleSingleton(),
                Component.For<global::PRIRONOR.Certificates.Common.IoC.IContainer>().Instance(new NorreRo.Core.Installers.ContainerProxy()),
                Component.For<ISFS.Core.IContainer>().Instance(ISFS.Core.Container.Current));
            WindsorServiceLocator.Setup(container);
            if (MiracalServiceLocator.Bootstrap == null) MiracalServiceLocator.Init(Host);
            container.Install(new global::PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller());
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
            NewProcess();
            Host.InstallFrom(Assembly.Load(item.CertificateAssembly));
            var classAssembly = string.IsNullOrEmpty(item.CertificateClassAssembly) ? item.CertificateAssembly : item.CertificateClassAssembly;
            return (T)Host.Resolve(Assembly.Load(classAssembly).GetType(item.CertificateClass));
        }

        /// <summary> Saved and read back as a resumed certificate is: through the certificate factory. </summary>
        public static T Reloaded<T>(ICertificate certificate) =>
            (T)Host.Resolve<ICertificateFactory>().Deserialize(certificate.Serialize(), typeof(T));
    }
}
