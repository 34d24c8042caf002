// Stand-in for the PRIRONOR.CastleWindsor.Extensions library (not served by NuGet): like Windsor's
// FromAssembly, but the installers of the assembly run in a set order (entry installers first,
// then by full type name) instead of the order reflection returns them.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using Castle.Windsor.Installer;

namespace PRIRONOR.CastleWindsor.Extensions
{
    public static class FromAssemblyOrdered
    {
        public static IWindsorInstaller Containing<T>()
        {
            return Instance(typeof(T).Assembly);
        }

        public static IWindsorInstaller Containing<T>(InstallerFactory installerFactory)
        {
            return Instance(typeof(T).Assembly, installerFactory);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IWindsorInstaller This()
        {
            return Instance(Assembly.GetCallingAssembly());
        }

        public static IWindsorInstaller Instance(Assembly assembly)
        {
            return Instance(assembly, null);
        }

        private static IWindsorInstaller Instance(Assembly assembly, InstallerFactory installerFactory)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            return new OrderedAssemblyInstaller(assembly, installerFactory ?? new InstallerFactory());
        }

        private sealed class OrderedAssemblyInstaller : IWindsorInstaller
        {
            private readonly Assembly _assembly;
            private readonly InstallerFactory _factory;

            public OrderedAssemblyInstaller(Assembly assembly, InstallerFactory factory)
            {
                _assembly = assembly;
                _factory = factory;
            }

            public void Install(IWindsorContainer container, IConfigurationStore store)
            {
                var types = LoadableTypes(_assembly)
                    .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition
                                && typeof(IWindsorInstaller).IsAssignableFrom(t)
                                && t.GetConstructor(Type.EmptyTypes) != null)
                    .OrderBy(t => t.IsDefined(typeof(EntryInstallerAttribute), true) ? 0 : 1)
                    .ThenBy(t => t.FullName, StringComparer.Ordinal);

                foreach (var type in _factory.Select(types))
                {
                    _factory.CreateInstance(type).Install(container, store);
                }
            }

            // As Windsor's own assembly scan: types that cannot be loaded (a dependency missing on
            // this machine) are passed over, the others are installed.
            private static Type[] LoadableTypes(Assembly assembly)
            {
                try
                {
                    return assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    return e.Types.Where(t => t != null).ToArray();
                }
            }
        }
    }
}
