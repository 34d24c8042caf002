/*
 * Container extension that scans a caller-chosen assembly for spec-data updaters and returns the
 * container for chaining.
 */
using System;
using System.Reflection;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Common.Domain.SpecData;

namespace NorreRo.Common.Application.Installers;

public static class InstallerExtensions
{
    /// <summary>
    /// Installs all instances of <see cref="ISpecDataUpdater"/>, that resides
    /// in a given <paramref name="assemblyContaining"/>
    /// </summary>
    public static IWindsorContainer InstallSpecData(
        this IWindsorContainer container,
        Assembly assemblyContaining)
    {
        if (container is null)
        {
            throw new ArgumentNullException(nameof(container));
        }

        // Transient lifestyle gives each resolve a new updater instance; WithServiceBase registers
        // each under ISpecDataUpdater.
        return container.Register(
            Classes.FromAssembly(assemblyContaining)
                   .BasedOn<ISpecDataUpdater>()
                   .WithServiceBase()
                   .LifestyleTransient());
    }
}
