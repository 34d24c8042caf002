/*
 * Builds the Windsor container for this application. It first puts a benchmarking pipeline
 * behaviour around every MediatR request, then runs the chain of installer extensions. Most of
 * those extensions scan this assembly, and each returns the container so the next call can follow.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MediatR;
using NorreRo.Common.Application.Installers;
using NorreRo.Common.Application.Titrators.Config;
using NorreRo.Common.Domain.Titrators.Config;
using PRIRONOR.Certificates.BurCalCert.Application.PipelineBehaviors;
using System;
using System.Reflection;

namespace PRIRONOR.Certificates.BurCalCert.Application.Config
{
    public class DependencyInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // Without a container nothing can be registered, so a null container throws at once.
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // BenchmarkBehavior is registered as an open generic, so it closes over every
            // request/response pair. It is transient, so each resolve gets a new instance.
            container.Register(
                Component.For(typeof(IPipelineBehavior<,>))
                    .ImplementedBy(typeof(BenchmarkBehavior<,>))
                    .LifestyleTransient());

            // Except for the first two, each installer gets this assembly, so the types it scans
            // for come from this project.
            container
                .InstallCommunication()
                .InstallDevicesContext()
                .InstallSpecData(this.GetType().Assembly)
                .InstallTypeMappers(this.GetType().Assembly)
                .InstallReviewers(this.GetType().Assembly)
                .InstallServices(this.GetType().Assembly)
                .InstallStateManagers(this.GetType().Assembly)
                .InstallValidators(this.GetType().Assembly);
        }
    }
}
