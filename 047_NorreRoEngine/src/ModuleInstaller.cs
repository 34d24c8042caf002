/*
 * Installs a module into a Windsor container and merges the module's XAML resource dictionaries
 * into the application resources. Install runs the subclass's DoInstall, resolves an optional
 * filter and the root resources manager, then adds each dictionary that GetModuleDictionaries
 * yields. The key-to-path map starts empty and is replaced through SetModuleDictionaries.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Engine.Modules;
using PRIRONOR.CastleWindsor.Extensions;

namespace NorreRo.Engine
{
    /// <summary>
    ///     Abstract class containing all base methods used by certificate module.
    /// </summary>
    [EntryInstaller]
    public abstract class ModuleInstaller : IModuleInstaller
    {
        /// <summary>
        ///     <see cref="IWindsorInstaller.Install" />
        /// </summary>
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // Runs before anything is resolved, so components the subclass registers here are
            // visible to the checks below.
            DoInstall(container, store);

            // The filter is optional; when none is registered it stays null and every dictionary
            // passes.
            IResourceDictionaryFilter dictionaryFilter = null;
            if (container.HasComponentFor<IResourceDictionaryFilter>())
            {
                dictionaryFilter = container.Resolve<IResourceDictionaryFilter>();
            }

            IRootAppResourcesManager resourcesManager = container.Resolve<IRootAppResourcesManager>();

            // The finally block releases both components even when building or adding a dictionary
            // throws.
            try
            {
                foreach (var dictionary in GetModuleDictionaries(dictionaryFilter))
                {
                    resourcesManager.AddRootAppResource(dictionary);
                }

            }
            finally
            {
                container.Release(dictionaryFilter);
                container.Release(resourcesManager);
            }
        }

        /// <summary>
        ///     The method that each module should implement during the loading process
        /// </summary>
        protected abstract void DoInstall(IWindsorContainer container, IConfigurationStore store);

        protected void SetModuleDictionaries(IDictionary<string, string> dictionary)
        {
            // Replaces the whole map rather than merging into it.
            _modulesDictionary = dictionary ?? throw new ArgumentNullException(nameof(dictionary));
        }

        public virtual IEnumerable<ResourceDictionary> GetModuleDictionaries(
            IResourceDictionaryFilter dictionaryFilter = null
        )
        {
            foreach (var dictionary in _modulesDictionary)
            {
                // With no filter the null-coalescing fallback gives true; the filter judges by map
                // key, not path.
                if (dictionaryFilter?.CanRegisterDictionary(dictionary.Key) ?? true)
                {
                    yield return GetDictionary(dictionary.Value);
                }
            }
        }

        /// <exception cref="ArgumentNullException"></exception>
        protected ResourceDictionary GetDictionary(string localPath)
        {
            if (string.IsNullOrEmpty(localPath))
            {
                throw new ArgumentNullException(nameof(localPath));
            }

            var assemblyName = GetType().Assembly.GetName().Name;
            var dropDownButtonModule = new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/" + assemblyName + ";component/" + localPath)
            };
            return dropDownButtonModule;
        }

        private IDictionary<string, string> _modulesDictionary = new Dictionary<string, string>();
    }
}
