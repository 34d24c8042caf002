using System;
using System.IO;
using System.Reflection;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using NorreRo.AppFlows.Classic;
using NorreRo.Args;
using NorreRo.Core;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Startup.Tests
{
    /// <summary>
    /// A new classic certificate as the classic flow starts it: the flow joins its container (the MT
    /// container's sub-resolver and lazy loaders), then CertificateNavigation installs the certificate's
    /// assembly and resolves its class (its constructor first hands the window the certificate's view
    /// map, a WPF resource dictionary that cannot be built here).
    /// </summary>
    public class ClassicStartTests
    {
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

        private static readonly Device Scale = new Device
        {
            Id = 7, CustomerId = 3, SerialNumber = "SN-7", ModelName = "M7", ModelType = "Weighing",
            Customer = new Customer { Id = 3, LocationNumber = "L-3", Name = "Corner shop" },
            DeviceConfigurationWeighingData = new DeviceConfigurationWeighing
            {
                Capacity1 = 15, D1 = 0.005m, E1 = 0.005m, Ranges = 1, Class = "III", InstrumentType = "SR", UnitOfMeasure = "kg",
            },
        };

        /// <summary> The program's container for one certificate, with the classic flow's additions. </summary>
        private static void NewProcess()
        {
            var container = new WindsorContainer();
            Host.WindsorContainer = container;
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Register(Component.For<IWindsorContainer>().Instance(container), Component.For<IBootstrap>().Instance(Host),
                Component.For<IArmService>().Instance(new ArmServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("classic").FullName))),
                Component.For<Castle.Core.Logging.ILogger>().Instance(Castle.Core.Logging.NullLogger.Instance));
            WindsorServiceLocator.Setup(container);
            if (MiracalServiceLocator.Bootstrap == null) MiracalServiceLocator.Init(Host);
            container.Install(new PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller());
            new ClassicNewCertFlow(new NewCertificateArgs(), null, Scale, null, null, container);
        }

        private static CertificateItem Item(string code)
        {
            using (var reader = new StreamReader("certificates.xml"))
            {
                var items = ((Certificates)new System.Xml.Serialization.XmlSerializer(typeof(Certificates)).Deserialize(reader)).Items;
                return Array.Find(items, x => x.AccectableCodes.Contains(code));
            }
        }

        /// <summary>
        /// The screens' view models are WPF objects (their base reads the keyboard), so the navigation
        /// starts no screen here: the certificate is reached as its constructor reaches it.
        /// </summary>
        [Theory]
        [InlineData("DK")]
        [InlineData("FLV")]
        public void A_new_certificate_is_resolved_through_the_classic_flows_container(string code)
        {
            NewProcess();
            var item = Item(code);

            MiracalServiceLocator.Bootstrap.InstallFrom(Assembly.Load(item.CertificateAssembly));
            var certificate = MiracalServiceLocator.Bootstrap.Resolve(
                Assembly.Load(string.IsNullOrEmpty(item.CertificateClassAssembly) ? item.CertificateAssembly : item.CertificateClassAssembly).GetType(item.CertificateClass)) as ICertificate;
            certificate.InitializeData(false);
            certificate.Name = item.Name;
            certificate.Code = item.Code;
            certificate.StartCode = code;
            certificate.LoadDsmDevice(Scale, true);

            Assert.Equal(item.CertificateClass, certificate.GetType().FullName);
        }
    }
}
