/*
 * Reads a module manifest XML document into a CertModuleManifest.
 */
using System.Xml.Linq;

namespace NorreRo.Engine.Modules.Manifest.Readers
{
    public interface IModuleManifestReader
    {
        CertModuleManifest ReadManifest(XDocument manifestXml);
    }
}
