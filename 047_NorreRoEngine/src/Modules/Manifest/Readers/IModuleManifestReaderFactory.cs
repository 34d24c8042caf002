/*
 * Creates a manifest reader for a given XML namespace and releases readers when they are done.
 */
namespace NorreRo.Engine.Modules.Manifest.Readers
{
    public interface IModuleManifestReaderFactory
    {
        IModuleManifestReader CreateByNamespace(string xmlNamespace);
        void Release(IModuleManifestReader reader);
    }
}
