using System;
using System.Reflection;
using Castle.MicroKernel.Registration;
using Castle.Windsor;

namespace NorreRo.Common.Application.Titrators.Config;

/// <summary>
/// Registers the data validators and state managers of one titrator application assembly.
/// </summary>
public static class InstallerExtensions
{
    /// <summary>
    /// Validators are singletons, so they must hold no per-call state.
    /// </summary>
    public static IWindsorContainer InstallValidators(this IWindsorContainer container, Assembly assemblyContaining)
    {
        if (container == null) throw new ArgumentNullException(nameof(container));

        return container.Register(
            Classes
                .FromAssembly(assemblyContaining)
                .BasedOn(typeof(IDataValidator<>))
                .WithServiceBase()
                .LifestyleSingleton());
    }

    /// <summary>
    /// State managers keep a history of states, so each resolve gets its own instance.
    /// </summary>
    public static IWindsorContainer InstallStateManagers(this IWindsorContainer container, Assembly assemblyContaining)
    {
        if (container == null) throw new ArgumentNullException(nameof(container));

        return container.Register(
            Classes
                .FromAssembly(assemblyContaining)
                .BasedOn(typeof(IValidatableStateManager<>))
                .WithServiceBase()
                .LifestyleTransient(),
            Classes
                .FromAssembly(assemblyContaining)
                .BasedOn(typeof(IStateManager<>))
                .WithServiceBase()
                .LifestyleTransient());
    }
}
