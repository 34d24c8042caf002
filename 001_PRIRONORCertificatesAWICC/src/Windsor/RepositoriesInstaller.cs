/*
 * Registers the caching decorators as singletons, so one cached AwiccModel and one AwDevice are
 * shared by every consumer for the container's lifetime.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.AWICC.Repositories.Decorators;
using System;

namespace PRIRONOR.Certificates.AWICC.Windsor
{
    public class RepositoriesInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null) throw new ArgumentNullException("container");

            // Each decorator needs the very service it provides; Windsor resolves that dependency
            // to a different component registered for the service.
            container.Register(
               Component.For<IAwiccRepository>().ImplementedBy<AwiccRepositoryCacheDecorator>().LifestyleSingleton(),
                Component.For<IAwiccDeviceRepository>().ImplementedBy<AwiccDeviceRepositoryCacheDecorator>().LifestyleSingleton()
            );
        }
    }
}
