/*
 * Registers the dynamic-test article services: a shared rounding service, a calibration factory
 * created anew on each resolve, and a typed ITestArticleFactory whose calls resolve new
 * TestArticle instances.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Impl.Services;
using System;

namespace PRIRONOR.Certificates.AWICC.Windsor.Tests
{
    public class DynamicTestInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null) throw new ArgumentNullException("container");

            container.Register(
                    Component.For<ITestArticleCalibrationRoundingService>().ImplementedBy<TestArticleCalibrationRoundingService>().LifestyleSingleton(),
                    Component.For<ITestArticleCalibrationFactory>().ImplementedBy<TestArticleCalibrationFactory>().LifestyleTransient()

                );

            // AsFactory has Windsor generate the ITestArticleFactory implementation; TestArticle
            // is transient, so each factory call returns a new article rather than a shared one.
            container.Register(
                Component.For<ITestArticleFactory>().AsFactory(),
                Component.For<TestArticle>().LifestyleTransient()
                );
        }
    }
}
