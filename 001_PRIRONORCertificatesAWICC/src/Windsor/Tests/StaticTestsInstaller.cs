/*
 * Registers the static-test services: a typed factory for repeatability rounding services that is
 * given a custom component selector, two named implementations of that rounding interface, typed
 * factories for repeatability tests and external scales, and the transient models those factories
 * create.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Services;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Services.Impl;
using PRIRONOR.CastleWindsor.Extensions;
using System;

namespace PRIRONOR.Certificates.AWICC.Windsor.Tests
{
    public class StaticTestsInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null) throw new ArgumentNullException("container");

            // The two IRepeatabilityRoundingService registrations share one interface and differ
            // only by name, so renaming "ROUNDING-EXTERNALSCALE" or "ROUNDING-STATICTEST" changes
            // the key that resolves each; the models are transient, so every factory call yields a
            // new instance.
            container.Register(
                    Component.For<IRepeatabilityRoundingServiceFactory>().AsFactory(new ByNameTypedFactoryComponentSelector()),

                    Component.For<IRepeatabilityRoundingService>().ImplementedBy<ExternalScaleRepeatabilityRoundingService>().LifestyleTransient().Named("ROUNDING-EXTERNALSCALE"),
                    Component.For<IRepeatabilityRoundingService>().ImplementedBy<StaticRepeatabilityRoundingService>().LifestyleTransient().Named("ROUNDING-STATICTEST"),

                    Component.For<IRepeatabilityTestFactory>().AsFactory(),
                    Component.For<IExternalScaleFactory>().AsFactory(),

                    Component.For<ExternalScaleModel>().LifestyleTransient(),
                    Component.For<RepeatabilityTestIndicationModel>().LifestyleTransient(),
                    Component.For<RepeatabilityTestModel>().LifestyleTransient()
                 );
        }
    }
}
