/*
 * Registers the enum converters, test load factory, precision provider, weight selection service
 * and basket filling strategy used for weight sets. The converters come from three sources:
 * prebuilt instances, a cached converter created once at install time, and classes that Windsor
 * constructs as singletons. IPrecisionProvider and IFillWholeBasketStrategy are marked as
 * fallbacks, so another registration of those services takes precedence.
 */
using System;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData.Impl;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets;
using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets.Impl;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.Shared.Windsor.Installers
{
    public class WeightSetsInstaller : IWindsorInstaller
    {
        /// <inheritdoc />
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            container.Register(
                Component.For<IEnumConverter<WeightSetClass>>()
                    .Instance(WeightSetClassEnumConverter.Instance));

            container.Register(
                Component.For<IEnumConverter<WeightSetType>>()
                    .ImplementedBy<WeightSetTypeConverter>()
                    .LifestyleSingleton());

            // Create runs once here, during installation, and the resulting lower case converter
            // is shared by every dependent.
            container.Register(
                Component.For<IEnumConverter<WeightSystem>>()
                    .Instance(CachedEnumConverter.Create<WeightSystem>(StringCase.LowerCase)));

            // Transient, so each consumer gets its own TestLoadFactory.
            container.Register(
                Component.For<ITestLoadFactory>()
                    .ImplementedBy<TestLoadFactory>()
                    .LifestyleTransient());

            // As a fallback, PrecisionOf10DigitsProvider is used only when no other
            // IPrecisionProvider is registered, which lets another installer override the
            // precision.
            container.Register(
                Component.For<IPrecisionProvider>()
                    .ImplementedBy<PrecisionOf10DigitsProvider>()
                    .LifestyleSingleton()
                    .IsFallback());

            container.Register(
                Component.For<IEnumConverter<MassUnitOfMeasure>>()
                    .ImplementedBy<MassUnitOfMeasureConverter>()
                    .LifestyleSingleton());

            container.Register(
                Component.For<IEnumConverter<SpeedUnitOfMeasure>>()
                    .ImplementedBy<SpeedUnitOfMeasureConverter>()
                    .LifestyleSingleton());

            container.Register(
                Component.For<IEnumConverter<LengthUnitOfMeasure>>()
                    .ImplementedBy<LengthUnitOfMeasureConverter>()
                    .LifestyleSingleton());

            container.Register(
                Component.For<IWeightSelectionService>()
                    .ImplementedBy<WeightSelectionService>()
                    .LifestyleSingleton());

            // No lifestyle is given, so Windsor's default of singleton applies, and IsFallback
            // again yields to any other IFillWholeBasketStrategy registration.
            container.Register(
                Component.For<IFillWholeBasketStrategy>()
                    .ImplementedBy<CombinativeWholeBasketStrategy>()
                    .IsFallback());
        }
    }
}
