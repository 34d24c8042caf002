/*
 * Registers the application layer's services in a Castle Windsor container. Windsor calls
 * DependencyInstaller, which chains the InstallerExtensions methods and the imported Install
 * helpers. Each of these returns the same container, so the registrations run in the written
 * order. Installers from three referenced assemblies run first, then this assembly's MediatR
 * handlers and validators, the system validators, and the assembly-scoped helpers.
 */
namespace PRIRONOR.Certificates.TCC.Application.Config;

using System;
using CastleWindsor.Extensions;
using NorreRo.Common.Application.Titrators.Config;
using NorreRo.Common.Domain.Titrators.Config;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Common.Application.Installers;
using Certificates.DDD.Core.Windsor.Installers;
using Certificates.Shared.Windsor.Installers;
using System.Reflection;
using MediatR;
using Certificates.DDD.Core.Application.Validation;
using Certificates.TCC.Application.SystemInfo.Validators;

public class DependencyInstaller : IWindsorInstaller
{
    public void Install(IWindsorContainer container, IConfigurationStore store)
    {
        // Guards before any registration, so a null container fails here rather than inside one of
        // the chained helpers.
        if (container == null)
        {
            throw new ArgumentNullException(nameof(container));
        }

        // The six helpers given GetType().Assembly scan the assembly of this installer's runtime
        // type.
        container
            .RunAllInstallersFromDDDCoreWindsor()
            .RunAllInstallersFromSharedWindsor()
            .RunAllInstallersFromNorreRoCommonApplication()
            .InstallCommunication()
            .InstallSystemContext()
            .InstallSpecData(GetType().Assembly)
            .InstallTypeMappers(GetType().Assembly)
            .InstallReviewers(GetType().Assembly)
            .InstallServices(GetType().Assembly)
            .InstallFactories(GetType().Assembly)
            .InstallValidators(GetType().Assembly);
    }
}

/// <summary>
/// Every method checks for a null container, registers or installs, and returns the same container
/// so the calls can be chained.
/// </summary>
internal static class InstallerExtensions
{
    public static IWindsorContainer RunAllInstallersFromDDDCoreWindsor(this IWindsorContainer container)
    {
        if (container == null)
        {
            throw new ArgumentNullException(nameof(container));
        }

        // Runs the Windsor installers found in the assembly that contains RootInstaller. The next
        // two methods do the same for SharedInstaller and ApplicationInstaller.
        container.Install(
            FromAssemblyOrdered.Containing<RootInstaller>());

        return container;
    }

    public static IWindsorContainer RunAllInstallersFromSharedWindsor(this IWindsorContainer container)
    {
        if (container == null)
        {
            throw new ArgumentNullException(nameof(container));
        }

        container.Install(
            FromAssemblyOrdered.Containing<SharedInstaller>());

        return container;
    }

    public static IWindsorContainer RunAllInstallersFromNorreRoCommonApplication(this IWindsorContainer container)
    {
        if (container == null)
        {
            throw new ArgumentNullException(nameof(container));
        }

        container.Install(
            FromAssemblyOrdered.Containing<ApplicationInstaller>());

        return container;
    }

    public static IWindsorContainer InstallCommunication(this IWindsorContainer container)
    {
        if (container == null)
        {
            throw new ArgumentNullException(nameof(container));
        }

        // Classes.FromThisAssembly scans the assembly holding this class. Request handlers are
        // exposed under every interface they implement, so each command handler resolves through
        // its closed IRequestHandler type. Notification handlers and command validators are
        // exposed only under the base type they match. Handlers are transient, giving a new
        // instance per resolution, while each validator is one shared instance, so it cannot hold
        // per-request state.
        container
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
                    .LifestyleTransient(),
                Classes
                    .FromThisAssembly()
                    .BasedOn(typeof(ICommandValidator<>))
                    .WithServiceBase()
                    .LifestyleSingleton());

        return container;
    }

    public static IWindsorContainer InstallSystemContext(this IWindsorContainer container)
    {
        if (container == null)
        {
            throw new ArgumentNullException(nameof(container));
        }
        // Binds the two system validator interfaces to their classes, with a new instance per
        // resolution.
        container
            .Register(
                Component.For<ISystemDevicesValidator>().ImplementedBy<SystemDevicesValidator>().LifestyleTransient(),
                Component.For<ISystemDetailsValidator>().ImplementedBy<SystemDetailsValidator>().LifestyleTransient()
            );

        return container;
    }
}
