/*
 * Builds the main container setup. It first runs the installers of the root, shared, domain and
 * application assemblies. It then scans this assembly for reviewers, MediatR request and
 * notification handlers, command validators, specifications, AutoMapper profiles and model
 * validators. Last, it registers every class in the validators namespace. Handlers, profiles and
 * model validators are transient, so each resolve builds a new object. Reviewers, command
 * validators and specifications are singletons shared by all consumers.
 */
using System;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Common.Application.Installers;
using NorreRo.Common.Domain.Installers;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using PRIRONOR.Certificates.EP.Domain.Validators;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using MediatR;
using PRIRONOR.CastleWindsor.Extensions;
using AutoMapper;
using Castle.Windsor.Installer;
using PRIRONOR.Certificates.DDD.Core.Domain;

namespace PRIRONOR.Certificates.EP.Windsor
{
    /// <inheritdoc />
    /// <summary>
    ///     Represents core module installer.
    /// </summary>
    public class MainInstaller : IWindsorInstaller
    {
        /// <summary>
        ///     Perform Installing of service module
        /// </summary>
        /// <param name="container">Windsor container for core</param>
        /// <param name="store">Configuration Store</param>
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // The namespace is read from a type, so it follows that type if it moves. The final
            // scan uses it with sub-namespaces included and registers each class under its first
            // interface only.
            string validatorsNamespace = typeof(IImportedCertificateIdValidator).Namespace;

            // FromAssembly runs every IWindsorInstaller found in the assembly that contains the
            // given type.
            container.Install(FromAssembly.Containing<RootInstaller>());
            container.Install(FromAssembly.Containing<SharedInstaller>());

            // Installers run in the order of these calls. For a service registered more than once,
            // Windsor resolves the first registration by default, so components from earlier
            // installers take precedence.
            container.Install(FromAssemblyOrdered.Containing<DomainInstaller>());
            container.Install(FromAssemblyOrdered.Containing<ApplicationInstaller>());

            // WithServiceBase registers each class under the matched base type.
            // WithServiceAllInterfaces exposes all of its interfaces, so a handler that implements
            // several IRequestHandler variants can be resolved through each of them. Profiles are
            // resolvable as Profile, which lets AutoMapper configuration collect them all.
            container.Register(
                Classes.FromThisAssembly()
                       .BasedOn(typeof(IReviewer<>))
                       .WithServiceBase()
                       .LifestyleSingleton(),
                Classes.FromThisAssembly()
                       .BasedOn(typeof(Reviewer<,>))
                       .WithServiceBase()
                       .LifestyleSingleton(),
                Classes.FromThisAssembly()
                       .BasedOn(typeof(IRequestHandler<>))
                       .WithServiceAllInterfaces()
                       .LifestyleTransient(),
                Classes.FromThisAssembly()
                       .BasedOn(typeof(IRequestHandler<,>))
                       .WithServiceAllInterfaces()
                       .LifestyleTransient(),
                Classes.FromThisAssembly()
                       .BasedOn(typeof(INotificationHandler<>))
                       .WithServiceBase()
                       .LifestyleTransient(),
                Classes.FromThisAssembly()
                       .BasedOn(typeof(ICommandValidator<>))
                       .WithServiceBase()
                       .LifestyleSingleton(),
                Classes.FromThisAssembly()
                       .BasedOn(typeof(ISpecification<>))
                       .WithServiceAllInterfaces()
                       .LifestyleSingleton(),
                Classes.FromThisAssembly()
                       .BasedOn(typeof(ISpecification<,>))
                       .WithServiceAllInterfaces()
                       .LifestyleSingleton(),
                Classes.FromThisAssembly()
                       .BasedOn<Profile>()
                       .WithServiceBase()
                       .LifestyleTransient(),

                Classes.FromThisAssembly()
                       .BasedOn(typeof(IModelValidator<,>))
                       .WithServiceBase()
                       .LifestyleTransient(),
                Classes.FromThisAssembly()
                       .BasedOn(typeof(IModelValidator<>))
                       .WithServiceBase()
                       .LifestyleTransient(),

                Classes.FromThisAssembly()
                       .InNamespace(validatorsNamespace, true)
                       .WithServiceFirstInterface()
                       .LifestyleTransient());
        }
    }
}
