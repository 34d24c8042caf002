/*
 * Registers the open generic enum description reader service in a Windsor container, so that each
 * closed IEnumDescriptionReader<T> resolves to CachedEnumDescriptionReader<T>.
 */
using System;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.ValueMap.Windsor
{
    public class RootInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // Singleton lifestyle applies per closed generic type, so each enum type T gets one
            // reader instance for the container's lifetime.
            container.Register(Component.For(typeof(IEnumDescriptionReader<>)).ImplementedBy(typeof(CachedEnumDescriptionReader<>)).LifestyleSingleton());
        }
    }
}
