/*
 * Registers the test factory, the test-load CMV service and the lane status mapper under their
 * interfaces for the container.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping;
using PRIRONOR.Certificates.AWICC.Domain.TestsData;
using System;

namespace PRIRONOR.Certificates.AWICC.Windsor.Tests
{
    public class TestInstaller : IWindsorInstaller
    {
        /// <summary>
        /// ITestLoadCmvService is declared in the shared certificates namespace, so this
        /// registration supplies that shared interface with this assembly's TestLoadCmvService.
        /// </summary>
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));

            // All are singletons shared by all callers. CombinedLaneTestsStatusMapper serves
            // every ILaneStatusMapper request.
            container.Register(
                    Component.For<ITestFactory>().ImplementedBy<TestFactory>().LifestyleSingleton(),
                    Component.For<PRIRONOR.Certificates.Shared.Domain.TestLoadData.ITestLoadCmvService>().ImplementedBy<TestLoadCmvService>().LifestyleSingleton(),
                    Component.For<ILaneStatusMapper>().ImplementedBy<CombinedLaneTestsStatusMapper>().LifestyleSingleton()
                );
        }
    }
}
