/*
 * Resolves a CertModuleManifest from a certificate code, with an overload that also takes the
 * device type and model.
 */
using NorreRo.Engine.Modules.Manifest;

namespace NorreRo.Engine
{
    public interface IModuleResolver
    {
        CertModuleManifest TryResolveModuleManifest(string certificateCode, string deviceType, string deviceModel);
        CertModuleManifest TryResolveModuleManifest(string certificateCode);
    }
}
