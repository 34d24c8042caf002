/*
 * Takes resource dictionaries to add to the root application's resources.
 */
using System.Windows;

namespace NorreRo.Engine.Modules
{
    public interface IRootAppResourcesManager
    {
        void AddRootAppResource(ResourceDictionary dictionary);
    }
}
