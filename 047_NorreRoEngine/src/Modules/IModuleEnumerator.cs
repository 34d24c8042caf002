/*
 * Enumerates certificate module manifests.
 */
using NorreRo.Engine.Modules.Manifest;
using System.Collections.Generic;

namespace NorreRo.Engine.Modules
{
    public interface IModuleEnumerator
    {
        IEnumerable<CertModuleManifest> EnumerateManifests();
    }
}
