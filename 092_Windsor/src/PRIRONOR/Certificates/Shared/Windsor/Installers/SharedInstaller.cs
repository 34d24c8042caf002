/*
 * Registers the shared certificate infrastructure. Convention scans over the assembly that holds
 * CertificateStages pick up AutoMapper profiles, type and enum mappers, command validators,
 * MediatR request handlers and reviewers. Explicit registrations follow for certificate id
 * factories and storage, in-memory repositories, typed factories, caches and a temperature unit
 * converter.
 */
using System;
using AutoMapper;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Application.LMDC.Services;
using PRIRONOR.Certificates.Shared.Domain.Services;
using PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure.Impl;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Repositories.Impl;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.TypeMapping;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.Shared.Windsor.Installers
{
    public class SharedInstaller : SafeWindsorInstaller
    {
        /// <inheritdoc />
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // FromAssemblyContaining scans only the assembly that defines CertificateStages, and
            // WithServiceBase registers each class under the type given to BasedOn, here Profile.
            container.Register(
                Classes
                    .FromAssemblyContaining<CertificateStages>()
                    .BasedOn<Profile>()
                    .WithServiceBase()
                    .LifestyleTransient());

            // With an open generic base, WithServiceBase registers each mapper under its closed
            // ITypeMapper<,> interface, so asking for one source and target pair gets the matching
            // singleton.
            container.Register(
                Classes
                    .FromAssemblyContaining<CertificateStages>()
                    .BasedOn(typeof(ITypeMapper<,>))
                    .WithServiceBase()
                    .LifestyleSingleton());

            container.Register(
                Classes
                    .FromAssemblyContaining<CertificateStages>()
                    .BasedOn(typeof(IEnumMapper<,>))
                    .WithServiceBase()
                    .LifestyleSingleton());

            container.Register(
                Classes
                    .FromAssemblyContaining<CertificateStages>()
                    .BasedOn(typeof(ICommandValidator<>))
                    .WithServiceBase()
                    .LifestyleSingleton());

            // WithServiceAllInterfaces registers each handler under every interface it implements,
            // so it resolves by its closed IRequestHandler type; being transient, each resolve
            // gives a new handler.
            container.Register(
                Classes
                    .FromAssemblyContaining<CertificateStages>()
                    .BasedOn(typeof(IRequestHandler<>))
                    .WithServiceAllInterfaces()
                    .LifestyleTransient());

            container.Register(
                Classes
                    .FromAssemblyContaining<CertificateStages>()
                    .BasedOn(typeof(IRequestHandler<,>))
                    .WithServiceAllInterfaces()
                    .LifestyleTransient());

            // Reviewers come from the same scan, and each is shared as a singleton under its
            // closed IReviewer<> interface.
            container.Register(
                Classes
                    .FromAssemblyContaining<CertificateStages>()
                    .BasedOn(typeof(IReviewer<>))
                    .WithServiceBase()
                    .LifestyleSingleton());

            // factories
            container.Register(
                Component.For<ICertificateIdFactory>()
                    .ImplementedBy<CertificateIdFactoryStoreDecorator>()
                    .LifestyleTransient());

            // fallback factory
            container.Register(
                Component.For<ICertificateIdFactory>()
                    .ImplementedBy<DefaultCertificateIdFactory>()
                    .IsFallback()
                    .LifestyleTransient());

            // id storage, 1 per app lifetime
            container.Register(
                Component.For<ICertificateIdStorage>()
                    .ImplementedBy<InMemCertificateIdStorage>()
                    .LifestyleSingleton());

            // Repositories
            container.Register(
                Component
                    .For(typeof(IEntityRepository<>))
                    .ImplementedBy(typeof(InMemEntityRepository<>))
                    .LifestyleSingleton());

            // As an open generic singleton, one InMemEntityRepository instance exists per closed
            // pair of type arguments for the container's lifetime.
            container.Register(
                Component
                    .For(typeof(IEntityRepository<,>))
                    .ImplementedBy(typeof(InMemEntityRepository<,>))
                    .LifestyleSingleton());

            // misc
            container.Register(
                Component.For<IFileCertificateContext>()
                    .ImplementedBy<FileCertificateContext>()
                    .LifestyleTransient());

            // AsFactory makes Windsor generate the interface's implementation, which resolves
            // components when its methods are called; it needs TypedFactoryFacility added to the
            // container before these registrations.
            container.Register(
                Component.For<ICertificateContextFactory>().AsFactory());

            container.Register(
                Component.For<IDependencyProvider>().AsFactory());

            container.Register(
                Component.For<IUnlockEvaluatingServiceFactory>().AsFactory());

            container.Register(
                Component.For(typeof(ILarsOrderProvider))
                    .ImplementedBy(typeof(LarsOrderProvider))
                    .LifestyleSingleton());

            // IsFallback lets any other IDataRepositoryCache<> registration, from this or another
            // installer, take precedence, so DataRepositoryCache<> is used only when none is
            // present.
            container.Register(
                Component.For(typeof(IDataRepositoryCache<>))
                    .ImplementedBy(typeof(DataRepositoryCache<>))
                    .IsFallback()
                    .LifestyleSingleton());

            container.Register(
                Classes
                    .FromAssemblyContaining<CertificateStages>()
                    .BasedOn<Profile>()
                    .WithServiceBase()
                    .LifestyleSingleton());

            // Instance registers the already built converter object, so every resolve returns that
            // same object and Windsor never constructs it.
            container.Register(
                Component.For<IEnumConverter<TemperatureUnitsOfMeasure>>()
                    .Instance(TemperatureUnitsOfMeasureConverter.Instance));
        }
    }
}
