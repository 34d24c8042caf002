using System;
using System.IO;
using System.Linq;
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
using PRIRONOR.TD.Contracts.Clients.StandIns;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// The program's container as far as a classic certificate needs it (the core installer itself
    /// scans the WPF assembly, which does not load here): the device registry stand-in over a
    /// data folder of its own, the signed-in technician's settings, the certificate factories and
    /// the shared serializers. A module is then reached as CertificateNavigation reaches it: its
    /// installers run, its certificate class resolved.
    /// </summary>
    internal static class ModuleHost
    {
        /// <summary> The technician's dimensioning settings; every other setting reads as unset. </summary>
        internal sealed class Technician : IInterceptor
        {
            public static readonly DimensioningSettings Dimensioning = new DimensioningSettings
            {
                FormNumber = "DIM-F1", DimensionalAccuracyRequired = true, SystemConditionRequired = true,
            };

            public void Intercept(IInvocation invocation) =>
                invocation.ReturnValue = invocation.Method.Name == "get_" + nameof(ITechnicianInfo.DimensioningSettings) ? Dimensioning
                    : invocation.Method.ReturnType.IsValueType ? Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        internal sealed class DimensioningSettings : IDimensioningProjectSettings
        {
            public bool AdditionalTestingProceduresRequired { get; set; }
            public bool DimensionalAccuracyRequired { get; set; }
            public bool DimensionalPerformanceRequired { get; set; }
            public bool FieldOfViewClippingRequired { get; set; }
            public string FormNumber { get; set; }
            public string ProcedureStatement { get; set; }
            public bool ServiceRecommendationsRequired { get; set; }
            public bool SystemConditionRequired { get; set; }
        }

        private sealed class HostBootstrap : IBootstrap
        {
            public IWindsorContainer WindsorContainer { get; } = new WindsorContainer();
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

        private static readonly Lazy<IWindsorContainer> Host = new Lazy<IWindsorContainer>(() =>
        {
            var bootstrap = new HostBootstrap();
            var container = bootstrap.WindsorContainer;
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            var data = Directory.CreateTempSubdirectory("classic-screens").FullName;
            container.Register(Component.For<IWindsorContainer>().Instance(container), Component.For<IBootstrap>().Instance(bootstrap),
                Component.For<IArmService>().Instance(new ArmServiceStandIn(new DataFolder(data))),
                Component.For<ITechnicianInfo>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITechnicianInfo>(new Technician())),
                Component.For<ICertificateFactoryDispatcher>().ImplementedBy<CertificateFactoryDispatcher>().LifestyleSingleton(),
                Component.For<ICertificateFactory>().ImplementedBy<DefaultCertificateFactory>().LifestyleSingleton(),
                Component.For<global::PRIRONOR.Certificates.Common.IoC.IContainer>().Instance(new NorreRo.Core.Installers.ContainerProxy()),
                Component.For<ISFS.Core.IContainer>().Instance(ISFS.Core.Container.Current));
            WindsorServiceLocator.Setup(container);
            MiracalServiceLocator.Init(bootstrap);
            container.Install(new global::PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller());
            return container;
        });

        public static IWindsorContainer Container => Host.Value;

        /// <summary> The module's installer run and its certificate class resolved. </summary>
        public static T Certificate<T>(IWindsorInstaller installer)
        {
            Container.Install(installer);
            return Container.Resolve<T>();
        }

        /// <summary>
        /// Saved and read back as a resumed certificate is, through the factory the dispatcher
        /// picks for the module: the registered factory of the module's own type, else the
        /// default one (the dispatcher's scan of a screens assembly needs WPF, which does not load here).
        /// </summary>
        public static T Reloaded<T>(ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData> certificate, Type moduleFactory = null) =>
            (T)(moduleFactory == null ? Container.Resolve<ICertificateFactory>() : Container.ResolveAll<ICertificateFactory>().Single(f => f.GetType() == moduleFactory))
                .Deserialize(certificate.Serialize(), typeof(T));

        /// <summary> The certificates.xml item the classic flow picks for a code (the file the program ships). </summary>
        public static CertificateItem Item(string code)
        {
            using (var reader = new StreamReader("certificates.xml"))
            {
                var items = ((Certificates)new System.Xml.Serialization.XmlSerializer(typeof(Certificates)).Deserialize(reader)).Items;
                return Array.Find(items, x => x.AccectableCodes.Contains(code));
            }
        }

        /// <summary> A registry device of one range (capacity, readability and verification interval in kg). </summary>
        public static Device Device(decimal capacity, decimal readability) => new Device
        {
            Id = 7, SerialNumber = "SN-7", ModelName = "M7", ModelType = "Scale",
            Customer = new Customer { Id = 3, LocationNumber = "L-3", Name = "Corner shop" },
            DeviceConfigurationWeighingData = new DeviceConfigurationWeighing
            {
                Capacity1 = capacity, D1 = readability, E1 = readability, Ranges = 1, Class = "III", InstrumentType = "SR", UnitOfMeasure = "kg",
            },
        };
    }
}
