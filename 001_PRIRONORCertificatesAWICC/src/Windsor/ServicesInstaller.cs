/*
 * Registers TestLoadToDtoMapper as the only ITestLoadToDtoMapper in a singleton lifestyle, so
 * every consumer in the container shares one instance until the container is disposed.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping.Impl;
using System;

namespace PRIRONOR.Certificates.AWICC.Windsor
{
    public class ServicesInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null) throw new ArgumentNullException("container");

            container.Register(
                Component.For<ITestLoadToDtoMapper>().ImplementedBy<TestLoadToDtoMapper>().LifestyleSingleton()
                );

        }
    }
}
