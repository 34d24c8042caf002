using System.Reflection;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Engine.Modules;
using NorreRo.Engine.Modules.Manifest.Readers;
using NorreRo.Engine.Modules.Manifest.Readers.V1;

namespace NorreRo.Engine.Installers
{
    /// <summary>
    /// Registers the engine's module discovery and loading: manifest readers (picked by XML
    /// namespace), the enumerator and resolver of module manifests, and the module installer proxy.
    /// </summary>
    public class EngineInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<IModuleManifestReader>().ImplementedBy<V1ModuleManifestReader>()
                    .Named(V1ModuleManifestReader.Ns).LifestyleTransient(),
                Component.For<IModuleManifestReaderFactory>()
                    .AsFactory(f => f.SelectedWith(new ManifestReaderByNamespaceSelector())),
                Component.For<IModuleEnumerator>().ImplementedBy<ModuleEnumerator>().LifestyleSingleton(),
                Component.For<IModuleResolver>().ImplementedBy<ModuleResolver>().LifestyleSingleton(),
                Component.For<IModuleInstallerProxy>().ImplementedBy<CastleWindsorModuleInstallerProxy>().LifestyleSingleton()
            );
        }

        /// <summary>
        /// CreateByNamespace resolves the reader registered under the namespace it is given.
        /// </summary>
        private sealed class ManifestReaderByNamespaceSelector : DefaultTypedFactoryComponentSelector
        {
            protected override string GetComponentName(MethodInfo method, object[] arguments)
            {
                return method.Name == nameof(IModuleManifestReaderFactory.CreateByNamespace)
                    ? (string) arguments[0]
                    : base.GetComponentName(method, arguments);
            }
        }
    }
}
