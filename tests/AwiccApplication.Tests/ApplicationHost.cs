using System.Linq;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Installer;
using PRIRONOR.Certificates.AWICC.Application.Installer;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// The container as the AWICC application installers build it (type mapping, MediatR, the DDD root and the
    /// application installer, then the installers given) over the test's own repositories and services.
    /// </summary>
    internal static class ApplicationHost
    {
        private static readonly ProxyGenerator Proxies = new ProxyGenerator();

        public static IWindsorContainer Container(IRegistration[] stored, params IWindsorInstaller[] installers)
        {
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Register(Component.For<IWindsorContainer>().Instance(container));
            container.Register(stored);
            container.Install(FromAssembly.Containing<PRIRONOR.TypeMapping.Windsor.TypeMappingWindsorInstaller>());
            container.Install(new IWindsorInstaller[] { new MediatRInstaller(), new RootInstaller(), new ApplicationInstaller() }.Concat(installers).ToArray());
            return container;
        }

        /// <summary> A repository or service whose calls the test's interceptor answers. </summary>
        public static IRegistration Answered<T>(params IInterceptor[] answers) where T : class =>
            Component.For<T>().Instance(Proxies.CreateInterfaceProxyWithoutTarget<T>(answers));
    }
}
