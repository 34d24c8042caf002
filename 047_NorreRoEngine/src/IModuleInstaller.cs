/*
 * A Windsor installer for a module that also supplies the module's WPF resource dictionaries,
 * optionally passed through a filter.
 */
using Castle.MicroKernel.Registration;
using System.Collections.Generic;
using System.Windows;

namespace NorreRo.Engine
{
    public interface IModuleInstaller : IWindsorInstaller
    {
        IEnumerable<ResourceDictionary> GetModuleDictionaries(IResourceDictionaryFilter dictionaryFilter = null);
    }
}
