/*
 * Sets up the core container. It first runs the installers found in the assemblies containing
 * RootInstaller, SharedInstaller and DomainInstaller, then registers this assembly's reviewers,
 * MediatR request handlers, command and model validators, AutoMapper profiles and type mappers by
 * convention, and finally adds explicit components, among them a typed factory and a fallback
 * certificate-id validator.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.Certificates.AWICC.Domain;
using PRIRONOR.Certificates.AWICC.Domain.Factories;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap.EnumConverting;
using System;
using AutoMapper;
using MediatR;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Windsor
{
    public class MainInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null) throw new ArgumentNullException("container");
            // FromAssembly.Containing runs every IWindsorInstaller type in that assembly; the
            // three dependency assemblies are installed before this assembly's own registrations.
            container.Install(
                Castle.Windsor.Installer.FromAssembly.Containing<RootInstaller>()
            );
            container.Install(
                Castle.Windsor.Installer.FromAssembly.Containing<SharedInstaller>()
            );
            container.Install(
                Castle.Windsor.Installer.FromAssembly.Containing<NorreRo.Common.Domain.Installers.DomainInstaller>()
            );

            // WithServiceBase exposes each class only under the open generic it is based on, for
            // example IReviewer<T>, while request handlers use WithServiceAllInterfaces so they
            // resolve through every interface they implement; reviewers and command validators are
            // shared singletons, and handlers, profiles and model validators are created on each
            // resolve.
            container.Register(
                Classes
                .FromThisAssembly()
                .BasedOn(typeof(IReviewer<>))
                .WithServiceBase()
                .LifestyleSingleton(),
                Classes
                .FromThisAssembly()
                .BasedOn(typeof(IRequestHandler<>))
                .WithServiceAllInterfaces()
                .LifestyleTransient(),
                Classes
                .FromThisAssembly()
                .BasedOn(typeof(IRequestHandler<,>))
                .WithServiceAllInterfaces()
                .LifestyleTransient(),
                Classes
                .FromThisAssembly()
                .BasedOn(typeof(ICommandValidator<>))
                .WithServiceBase()
                .LifestyleSingleton(),
                Classes
                .FromThisAssembly()
                .BasedOn<Profile>()
                .WithServiceBase()
                .LifestyleTransient(),
                Classes
                .FromThisAssembly()
                .BasedOn(typeof(IModelValidator<,>))
                .WithServiceBase()
                .LifestyleTransient(),
                Classes
                .FromThisAssembly()
                .BasedOn(typeof(IModelValidator<>))
                .WithServiceBase()
                .LifestyleTransient()
            
            );
            
            
            container.Register(
                Component.For<IEnumConverter<DeviceType>>().ImplementedBy<DeviceTypeConverter>().LifestyleSingleton()
                );

            // AwiccModel is transient, so each resolve, including those through the IAwiccResolver
            // typed factory, gets a new model; type mappers are singletons; IsFallback makes
            // DefaultCertificateIdValidator serve ICertificateIdValidator only when no other
            // component is registered for it.
            container.Register(
                Component.For<AwiccModel>().LifestyleTransient(),
                Component.For<IAwiccResolver>().AsFactory(),

                Classes
                .FromThisAssembly()
                .BasedOn(typeof(ITypeMapper<,>))
                .WithServiceBase()
                .LifestyleSingleton(),

                Component.For<ICustomerFactory>()
                    .ImplementedBy<CustomerFactory>()
                    .LifestyleSingleton(),

                Component.For<PRIRONOR.Certificates.Shared.Repositories.ICertificateIdValidator>()
                    .ImplementedBy<PRIRONOR.Certificates.Shared.Repositories.Impl.DefaultCertificateIdValidator>()
                    .IsFallback()
                    .LifestyleSingleton()
                );
        }
    }
}
