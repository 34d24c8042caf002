/*
 * Extension methods that register conventional component kinds with a Castle Windsor container by
 * scanning one assembly: type mappers, reviewers, repositories, services, factories and AutoMapper
 * profiles. Each method throws on a null container and selects the classes derived from its base
 * type or interface. It registers each match as a singleton and returns the container, so the
 * calls can be chained in any order. As singletons, one instance per container is shared by every
 * resolve, along with any state it holds.
 */
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.TypeMapping;
using System;
using System.Reflection;

namespace NorreRo.Common.Domain.Titrators.Config;

public static class SharedInstallerExtensions {
    public static IWindsorContainer InstallTypeMappers(this IWindsorContainer container, Assembly assemblyContaining) {
        if (container == null) throw new ArgumentNullException(nameof(container));

        // Sync and async mappers are registered under all their interfaces, so a class
        // implementing several mapper interfaces resolves under each of them.
        return container.Register(
            Classes
                .FromAssembly(assemblyContaining)
                .BasedOn(typeof(ITypeMapper<,>))
                .WithServiceAllInterfaces()
                .LifestyleSingleton(),
            Classes
                .FromAssembly(assemblyContaining)
                .BasedOn(typeof(IAsyncTypeMapper<,>))
                .WithServiceAllInterfaces()
                .LifestyleSingleton()
        );
    }

    public static IWindsorContainer InstallReviewers(this IWindsorContainer container, Assembly assemblyContaining) {
        if (container == null) throw new ArgumentNullException(nameof(container));

        // WithServiceBase registers each reviewer under the closed form of the matched base, for
        // example the closed IReviewer<> it implements.
        return container.Register(
            Classes
                .FromAssembly(assemblyContaining)
                .BasedOn(typeof(IReviewer<>))
                .WithServiceBase()
                .LifestyleSingleton(),
            Classes
                .FromAssembly(assemblyContaining)
                .BasedOn(typeof(IAsyncReviewer<>))
                .WithServiceBase()
                .LifestyleSingleton(),
            Classes
                .FromAssembly(assemblyContaining)
                .BasedOn(typeof(Reviewer<,>))
                .WithServiceBase()
                .LifestyleSingleton()
        );
    }

    public static IWindsorContainer InstallRepositories(this IWindsorContainer container, Assembly assemblyContaining) {
        if (container == null) throw new ArgumentNullException(nameof(container));

        // WithServiceFromInterface exposes each repository under its interfaces derived from
        // IRepository.
        return container.Register(
            Classes
                .FromAssembly(assemblyContaining)
                .BasedOn<IRepository>()
                .WithServiceFromInterface()
                .LifestyleSingleton()
        );
    }

    public static IWindsorContainer InstallServices(this IWindsorContainer container, Assembly assemblyContaining) {
        if (container == null) throw new ArgumentNullException(nameof(container));

        return container.Register(
            Classes
                .FromAssembly(assemblyContaining)
                .BasedOn<IService>()
                .WithServiceFromInterface()
                .LifestyleSingleton()
        );
    }

    public static IWindsorContainer InstallFactories(this IWindsorContainer container, Assembly assemblyContaining) {
        if (container == null) throw new ArgumentNullException(nameof(container));

        return container.Register(
            Classes
                .FromAssembly(assemblyContaining)
                .BasedOn<IFactory>()
                .WithServiceFromInterface()
                .LifestyleSingleton()
        );
    }

    public static IWindsorContainer InstallAutoMapper(this IWindsorContainer container, Assembly assemblyContaining) {
        if (container == null) throw new ArgumentNullException(nameof(container));

        // Profiles are registered under the AutoMapper.Profile base type, so they can be resolved
        // together as one set.
        return container.Register(
            Classes
                .FromAssembly(assemblyContaining)
                .BasedOn<AutoMapper.Profile>()
                .WithServiceBase()
                .LifestyleSingleton()
        );
    }
}
