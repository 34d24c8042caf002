/*
 * Windsor installer that fills the container for this application. It first runs the installers
 * that FromAssemblyOrdered finds in the assembly holding ApplicationInstaller. It then registers,
 * by convention, this assembly's reviewers, MediatR request and notification handlers, command,
 * model and data validators, type mappers and AutoMapper profiles. Each group matches classes by
 * an open generic interface or a base type and sets how the service is exposed and its lifestyle.
 * The container argument must not be null, and the configuration store is not read.
 */
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Common.Application;
using NorreRo.Common.Application.Installers;
using MediatR;
using System;
using Classes = Castle.MicroKernel.Registration.Classes;
using Component = Castle.MicroKernel.Registration.Component;
using Castle.MicroKernel.SubSystems.Configuration;
using AutoMapper;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.CastleWindsor.Extensions;

namespace PRIRONOR.Certificates.BTR.Application.Windsor
{
    /// <summary>
    /// Windsor calls Install on this installer and passes it the container to fill.
    /// </summary>
    public class MainInstaller : IWindsorInstaller

    {
        /// <summary>
        /// Shared installers run first and the convention registrations follow, so both sets of
        /// components end up in the same container.
        /// </summary>
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // This guard gives an ArgumentNullException that names the parameter, instead of a
            // NullReferenceException from the first Install call.
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // Components from the assembly that holds ApplicationInstaller go in before this
            // assembly's classes are scanned, so the handlers and validators registered below can
            // depend on them.
            container.Install(FromAssemblyOrdered.Containing<ApplicationInstaller>());

            // Scans this assembly only. Request handlers are exposed under all their interfaces;
            // everything else only under the matched base type. Reviewers, command and data validators and
            // type mappers are singletons and are shared across every resolve, so they must hold
            // no per-request state. Handlers, model validators and AutoMapper profiles are
            // transient, created anew on each resolve.
            container.Register(
                Classes.FromThisAssembly()
                    .BasedOn(typeof(IReviewer<>))
                    .WithServiceBase()
                    .LifestyleSingleton(),
                 Classes.FromThisAssembly()
                    .BasedOn(typeof(Reviewer<,>))
                    .WithServiceBase()
                    .LifestyleSingleton(),
                // Register all classes from this assembly which implements MediatR.IRequestHandler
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
                    .BasedOn(typeof(IModelValidator<,>))
                    .WithServiceBase()
                    .LifestyleTransient(),
                Classes.FromThisAssembly()
                    .BasedOn(typeof(IModelValidator<>))
                    .WithServiceBase()
                    .LifestyleTransient(),
                Classes.FromThisAssembly()
                    .BasedOn(typeof(IDataValidator<>))
                    .WithServiceBase()
                    .LifestyleSingleton(),
                Classes.FromThisAssembly()
                    .BasedOn(typeof(IAsyncTypeMapper<,>))
                    .WithServiceBase()
                    .LifestyleSingleton(),
                Classes.FromThisAssembly()
                    .BasedOn(typeof(ITypeMapper<,>))
                    .WithServiceBase()
                    .LifestyleSingleton(),
                Classes.FromThisAssembly()
                    .BasedOn<Profile>()
                    .WithServiceBase()
                    .LifestyleTransient()
            );
        }
    }
}
