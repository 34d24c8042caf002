/*
 * Finds a module manifest by certificate code. The search walks the enumerator's manifests in
 * order, returns the first one listing a matching code, and returns null when none does.
 */
using System;
using System.Linq;
using NorreRo.Engine.Modules;
using NorreRo.Engine.Modules.Manifest;

namespace NorreRo.Engine
{
    /// <summary>
    /// Represents service for resolving module paths
    /// </summary>
    public class ModuleResolver : IModuleResolver
    {
        private readonly IModuleEnumerator _moduleEnumerator;

        public ModuleResolver(IModuleEnumerator moduleEnumerator)
        {
            _moduleEnumerator = moduleEnumerator;
        }
        
        public CertModuleManifest TryResolveModuleManifest(string certificateCode, string deviceType, string deviceModel)
        {
            // Device type and model are ignored; only the certificate code decides the match.
            return TryResolveModuleManifest(certificateCode);
        }

        public CertModuleManifest TryResolveModuleManifest(string certificateCode)
        {
            foreach (var d in _moduleEnumerator.EnumerateManifests())
            {
                // Codes compare ordinal and case-insensitive, so "abc" matches "ABC".
                if (d.Certificates.Any(x => string.Equals(x.Code, certificateCode, StringComparison.OrdinalIgnoreCase)))
                {
                    return d;
                }
            }

            return null;
        }
    }
}
