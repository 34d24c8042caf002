/*
 * Extension methods that register this assembly's MediatR handlers, with validation behaviour, and
 * the three device validators in a Windsor container. Each method checks the container for null
 * and returns it so calls can chain. Every registration is transient.
 */
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using MediatR;
using NorreRo.Common.Application.Installers;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Validators;
using PRIRONOR.Certificates.DDD.Core.Windsor;

namespace PRIRONOR.Certificates.BurCalCert.Application.Config
{
    public static class InstallerExtensions
    {
        public static IWindsorContainer InstallCommunication(this IWindsorContainer container)
        {
            // Three scans: handlers with no response type, handlers with a response type, and
            // notification handlers. The first two are exposed under every interface they
            // implement. Notification handlers are exposed only under their base type, so one
            // class handling several notifications is found under INotificationHandler<>.
            container.ThrowIfNull(nameof(container))
                .Register(
                    Classes
                        .FromThisAssembly()
                        .BasedOn(typeof(IRequestHandler<>))
                        .WithServiceAllInterfaces()
                        .LifestyleTransient(),
                    Classes
                        .FromThisAssembly()
                        .BasedOn(typeof(IRequestHandler<,>))
                        .WithServiceAllInterfaces()
                        .LifestyleTransient(),
                    Classes
                        .FromThisAssembly()
                        .BasedOn(typeof(INotificationHandler<>))
                        .WithServiceBase()
                        .LifestyleTransient());

            // Validation behaviour is added only after the handlers are registered.
            container.InstallValidationBehavior();

            return container;
        }

        public static IWindsorContainer InstallDevicesContext(this IWindsorContainer container)
        {
            // Binds each device validator interface to its single implementation, so the devices
            // handlers can take them by interface.
            container.ThrowIfNull(nameof(container))
                .Register(Component.For<IDevicesInfoValidator>()
                        .ImplementedBy<DevicesInfoValidator>()
                        .LifestyleTransient(),
                    Component.For<IDevicesDetailsValidator>()
                        .ImplementedBy<DevicesDetailsValidator>()
                        .LifestyleTransient(),
                    Component.For<IDevicesCompletedValidator>()
                        .ImplementedBy<DevicesCompletedValidator>()
                        .LifestyleTransient());

            return container;
        }
    }
}
