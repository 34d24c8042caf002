/*
 * Registers the storage services with Windsor. The XML storage extension, storage registry and XML
 * resolver factory are registered as singletons. Convention scans then register AutoMapper
 * profiles, MediatR notification handlers, type mappers and enum mappers from the assemblies that
 * contain the named marker classes.
 */
using System;
using CSharpFunctionalExtensions;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MediatR;
using AutoMapper;
using PRIRONOR.Certificates.EP.Storage.Mapping;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure.Impl;
using PRIRONOR.TypeMapping;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.Certificates.EP.Storage.Application.Certificate.Events.Handlers;

namespace PRIRONOR.Certificates.EP.Storage.Installers {
    public class RootInstaller : IWindsorInstaller {
        public void Install(IWindsorContainer container, IConfigurationStore store) {
            if (container == null) {
                throw new ArgumentNullException(nameof(container));
            }

            container.Register(
                Component.For<ICertificateStorageExtension>().ImplementedBy<XmlStorageExtension>().LifestyleSingleton(),
                Component.For<IStorageRegistry>().ImplementedBy<StorageRegistry>().LifestyleSingleton(),
                Component.For<IModelStorageResolverFactory>().ImplementedBy<XmlModelStorageResolverFactory>().LifestyleSingleton(),
                Classes.FromAssemblyContaining<StorageMappingProfile>().BasedOn<Profile>().WithServiceBase().LifestyleTransient(),
                Classes.FromAssemblyContaining<CertificateCodesSetNotificationHandler>().BasedOn(typeof(INotificationHandler<>)).WithServiceBase().LifestyleTransient(),
                Classes.FromAssemblyContaining<StorageMappingProfile>().BasedOn(typeof(ITypeMapper<,>)).WithServiceBase().LifestyleSingleton(),
                Classes.FromAssemblyContaining<StorageMappingProfile>().BasedOn(typeof(IEnumMapper<,>)).WithServiceBase().LifestyleSingleton());
        }
    }
}
