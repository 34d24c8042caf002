/*
 * Windsor installer that registers the application's enum mapping and data validation services as
 * singletons.
 */
using System;
using Castle.Core.Internal;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Common.Application.EnumConverters;

namespace NorreRo.Common.Application.Installers;

public class ApplicationInstaller : IWindsorInstaller
{
    public void Install(IWindsorContainer container, IConfigurationStore store)
    {
        if (container is null)
        {
            throw new ArgumentNullException(nameof(container));
        }

        // EnumMapper takes the container in its constructor, so the container registers itself
        // unless another installer already did.
        if (!container.Kernel.HasComponent(typeof(IWindsorContainer)))
        {
            container.Register(Component.For<IWindsorContainer>().Instance(container));
        }

        container.Register(
            Component.For<IEnumMapper>()
                     .ImplementedBy<EnumMapper>()
                     .IsFallback()
                     .LifestyleSingleton(),
            Component.For(typeof(IDataValidator))
                .ImplementedBy(typeof(DataValidator))
                .IsFallback()
                .LifestyleSingleton(),
            Component.For(typeof(IDataValidator<>))
                .ImplementedBy(typeof(DataValidator<>))
                .IsFallback()
                .LifestyleSingleton(),
            Classes.FromThisAssembly()
                   .BasedOn(typeof(IDataValidator<>))
                   .WithServiceBase()
                   .LifestyleSingleton());

    }
}
