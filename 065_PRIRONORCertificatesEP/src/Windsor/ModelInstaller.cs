/*
 * Registers the domain model parts: the DeviceType enum converter, the test setup-info and
 * certificate model classes, two typed-factory resolvers, this assembly's type mappers, the
 * weighing device provider, the customer factory, and three alternative weight-set mappers. Model
 * and setup-info classes are transient and built by NonPublicComponentActivator, so every resolve,
 * including those made through the resolvers, returns a fresh object. Mappers, providers and
 * factories are singletons.
 */
using System;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Engine.WindsorStackLifecycle;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup.Impl;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup.Impl;
using PRIRONOR.Certificates.EP.Domain.Repeatability;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup.Impl;
using PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup.Impl;
using PRIRONOR.Certificates.EP.Domain.Services;
using PRIRONOR.Certificates.EP.Domain.Services.WeighingDevice;
using PRIRONOR.Certificates.EP.Domain.Services.WeighingDevice.Impl;
using PRIRONOR.Certificates.EP.Domain.Factories;
using PRIRONOR.Certificates.EP.Domain.Factories.Impl;
using PRIRONOR.Certificates.EP.Models.Specification;
using PRIRONOR.Certificates.EP.Services.AccImport.Weightsets.Imp;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Repositories.Impl;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TypeMapping;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.EP.Windsor
{
    /// <inheritdoc />
    /// <summary>
    ///     Represents domain module installer.
    /// </summary>
    public class ModelInstaller : IWindsorInstaller
    {
        /// <summary>
        ///     Perform Installing of service module
        /// </summary>
        /// <param name="container">Windsor container for core</param>
        /// <param name="store">Configuration Store</param>
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // A null container is rejected before any component is registered.
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // A single shared DeviceTypeConverter serves every consumer of
            // IEnumConverter<DeviceType>.
            container.Register(
                Component.For<IEnumConverter<DeviceType>>()
                         .ImplementedBy<DeviceTypeConverter>()
                         .LifestyleSingleton()
            );

            // Each model class is registered as itself rather than under an interface, so
            // consumers ask for the concrete type. IDomainModelResolver and
            // IDomainSetupModelResolver have no implementation. AsFactory makes Windsor generate
            // proxies whose methods resolve components from the container, which requires the
            // typed factory facility to be added before these are used. The ITypeMapper<,> scan
            // registers every matching class in this assembly under its closed base interface.
            container.Register(Component.For<EccentricityImportedTestSetupInfo>()
                                        .Activator<NonPublicComponentActivator>()
                                        .LifestyleTransient(),
                Component.For<EccentricityTestSetupInfo>()
                         .Activator<NonPublicComponentActivator>()
                         .LifestyleTransient(),
                Component.For<RepeatabilityImportedTestSetupInfo>()
                         .Activator<NonPublicComponentActivator>()
                         .LifestyleTransient(),
                Component.For<RepeatabilityTestSetupInfo>()
                         .Activator<NonPublicComponentActivator>()
                         .LifestyleTransient(),
                Component.For<LinearityImportedTestSetupInfo>()
                         .Activator<NonPublicComponentActivator>()
                         .LifestyleTransient(),
                Component.For<LinearityTestSetupInfo>()
                         .Activator<NonPublicComponentActivator>()
                         .LifestyleTransient(),
                Component.For<SensitivityImportedTestSetupInfo>()
                         .Activator<NonPublicComponentActivator>()
                         .LifestyleTransient(),
                Component.For<SensitivityTestSetupInfo>()
                         .Activator<NonPublicComponentActivator>()
                         .LifestyleTransient(),
                Component.For<EpCertificateModel>()
                         .Activator<NonPublicComponentActivator>()
                         .LifestyleTransient(),
                Component.For<TestDetailsModel>()
                         .Activator<NonPublicComponentActivator>()
                         .LifestyleTransient(),
                Component.For<TestsModel>()
                         .Activator<NonPublicComponentActivator>()
                         .LifestyleTransient(),
                Component.For<RepeatabilityTestGroupModel>()
                         .Activator<NonPublicComponentActivator>()
                         .LifestyleTransient(),
                Component.For<IDomainModelResolver>()
                         .AsFactory(),
                Component.For<IDomainSetupModelResolver>()
                         .AsFactory(),
                Classes.FromThisAssembly()
                       .BasedOn(typeof(ITypeMapper<,>))
                       .WithServiceBase()
                       .LifestyleSingleton(),
                Component.For<IRegisteredWeighingDevicesProvider>()
                         .ImplementedBy<ArmRegisteredWeighingDevicesProvider>()
                         .LifestyleSingleton(),
                Component.For<ICustomerFactory>()
                         .ImplementedBy<CustomerFactory>()
                         .LifestyleSingleton()
            );

            // All three implementations serve the same ITypeMapper<WeightSetDto, WeightSetEntity>
            // service. The unnamed WeightSetMapper is the default for a plain Resolve unless that
            // service was registered earlier. The two aligned-UOM variants are reached by name,
            // for example Resolve<ITypeMapper<WeightSetDto,
            // WeightSetEntity>>("AlignedUomWeightSetMapper"), or through ResolveAll.
            container.Register(
                Component.For<ITypeMapper<WeightSetDto, WeightSetEntity>>()
                         .ImplementedBy<WeightSetMapper>()
                         .LifestyleSingleton(),
                Component.For<ITypeMapper<WeightSetDto, WeightSetEntity>>()
                         .ImplementedBy<AlignedUomWeightSetMapper>()
                         .Named("AlignedUomWeightSetMapper")
                         .LifestyleSingleton(),
                Component.For<ITypeMapper<WeightSetDto, WeightSetEntity>>()
                         .ImplementedBy<AlignedUomNormalizedWeightSetMapper>()
                         .Named("AlignedUomNormalizedWeightSetMapper")
                         .LifestyleSingleton());
        }
    }
}
