/*
 * Registers the service's components with a Castle Windsor container. For each remote service
 * (device, ARM and utilities) it registers a singleton client factory and a transient client
 * produced by that factory. It also registers the timer, the token manager, the configuration
 * reader and the two logging facades. A ValidationTokenInterceptorSelector is first added to the
 * kernel's proxy factory, so proxies created by this container consult it.
 */
using Castle.Core;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Core.Service.Clients;
using NorreRo.Core.Service.Clients.Impl;
using NorreRo.Core.Service.Processes;
using NorreRo.Core.Service.Processes.Implementations;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.UtilitiesService;
using MT.CastleWindsor.Extensions;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Clients.Devices.Impl;
using PRIRONOR.TD.Contracts.Counters.Logging;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.EventLog;

namespace NorreRo.Core.Service.Installers
{
    public class CoreInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(
            IWindsorContainer container,
            IConfigurationStore store)
        {
            // Adding the selector before registering means it is already in place when any
            // component registered below is resolved as a proxy.
            container.Kernel.ProxyFactory.AddInterceptorSelector(
                new ValidationTokenInterceptorSelector());

            // The factories and the configuration reader are singletons, so every client shares
            // one configuration source and each factory's single TokenSnapshot. Each resolution of
            // a service interface calls the parameterless CreateClient, which gives a new client
            // with the configured address and default binding. With managedExternally set to
            // false, the container owns that client and decommissions it when it is released. The
            // factory's ReleaseClient is the way to dispose a client built directly.
            container.Register(

                Component.For<IServiceClientFactory<IDeviceService>>()
                    .ImplementedBy<Clients.DeviceServiceClientFactory>()
                    .LifestyleSingleton(),

                Component.For<IDeviceService>()
                    .UsingFactoryMethod(
                        k => k.Resolve<IServiceClientFactory<IDeviceService>>().CreateClient(),
                        managedExternally: false)
                    .LifestyleTransient(),

                Component.For<ITimer>()
                    .ImplementedBy<SimpleTimer>()
                    .LifestyleTransient(),

                Component.For<IValidationTokenManager>()
                    .ImplementedBy<ValidationTokenManager>()
                    .LifestyleSingleton(),

                Component.For<IServiceClientFactory<IArmService>>()
                    .ImplementedBy<Clients.ArmServiceClientFactory>()
                    .LifestyleSingleton(),

                Component.For<IArmService>()
                    .UsingFactoryMethod(
                        k => k.Resolve<IServiceClientFactory<IArmService>>().CreateClient(),
                        managedExternally: false)
                    .LifestyleTransient(),

                Component.For<IServiceClientFactory<IUtilitiesService>>()
                    .ImplementedBy<Clients.UtilitiesServiceClientFactory>()
                    .LifestyleSingleton(),

                Component.For<IUtilitiesService>()
                    .UsingFactoryMethod(
                        k => k.Resolve<IServiceClientFactory<IUtilitiesService>>().CreateClient(),
                        managedExternally: false)
                    .LifestyleTransient(),

                Component.For<IApplicationConfigurationProcess>()
                    .ImplementedBy<ApplicationConfigurationProcess>()
                    .LifestyleSingleton(),
                
                Component.For<IEventLoggingFacade>()
                    .ImplementedBy<EventLoggingFacade>()
                    .LifestyleSingleton(),

                Component.For<ICounterLoggingFacade>()
                    .ImplementedBy<CounterLoggingFacade>()
                    .LifestyleSingleton()

                );
        }
    }
}
