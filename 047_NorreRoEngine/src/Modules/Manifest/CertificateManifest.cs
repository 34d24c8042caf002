/*
 * In-memory form of a module manifest: a module lists certificates, each certificate lists the
 * device types and models it supports, and Match walks that tree to tell whether a module serves a
 * given certificate on a given device. Collections are copied into read-only wrappers at
 * construction, so later changes to the source sequences are not seen.
 */
namespace NorreRo.Engine.Modules.Manifest
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class CertificateManifest
    {
        public string Code { get; }
        public IReadOnlyCollection<CertificateManifestDevice> Devices { get; }

        public CertificateManifest(string code, IEnumerable<CertificateManifestDevice> devices)
        {
            Code = code;
            Devices = new ReadOnlyCollection<CertificateManifestDevice>(devices.ToList());
        }

        public bool DeviceMatches(string deviceType, string deviceModel)
        {
            return Devices.Any(x => x.Matches(deviceType, deviceModel));
        }
    }

    public class CertificateManifestDevice
    {
        /// <summary>
        /// A device entry whose Type is this value accepts every type and model, whatever its
        /// Models list holds.
        /// </summary>
        public const string AnyDevice = "*Any";

        public string Type { get; }
        public IReadOnlyCollection<string> Models { get; }

        public CertificateManifestDevice(string type, IEnumerable<string> models)
        {
            Type = type;
            // A null model list becomes empty, and an empty list means any model of the type
            // matches.
            Models = new ReadOnlyCollection<string>(models == null ? new List<string>() : models.ToList());
        }

        public bool Matches(string deviceType, string deviceModel)//assumption type is required.
        {
            // Type and model are compared with case-sensitive ==. With Type "Scale" and Models
            // {"X1","X2"}: ("Scale","X2") matches, while ("Scale","X3") and ("scale","X1") do not.
            return Type == AnyDevice || ((deviceType == Type) && (!Models.Any() || Models.Any(x => x == deviceModel)));
        }
    }

    public class CertModuleManifest
    {
        public string ModuleName { get; }
        public IReadOnlyCollection<CertificateManifest> Certificates { get; }
        public string EntryAssemblyName { get; }

        /// <summary>
        /// Not set by the constructor; ModuleEnumerator fills it with the directory of the manifest
        /// file.
        /// </summary>
        public string FolderPath { get; set; }

        public CertModuleManifest(string moduleName, IEnumerable<CertificateManifest> manifests, string entryAssemblyName)
        {
            if (manifests == null)
                throw new ArgumentNullException(nameof(manifests));
            if (string.IsNullOrEmpty(entryAssemblyName))
                throw new ArgumentNullException(nameof(entryAssemblyName));

            Certificates = new ReadOnlyCollection<CertificateManifest>(manifests.ToList());
            EntryAssemblyName = entryAssemblyName;
            ModuleName = moduleName;
        }

        public CertificateModuleMatchResult Match(string certificateCode, string deviceType, string deviceModel)
        {
            if (string.IsNullOrEmpty(certificateCode))
                throw new ArgumentNullException(nameof(certificateCode));
            if (string.IsNullOrEmpty(deviceType))
                throw new ArgumentNullException(nameof(deviceType));
            if (string.IsNullOrEmpty(deviceModel))
                throw new ArgumentNullException(nameof(deviceModel));

            // The certificate code, unlike device type and model, is compared ignoring case; if
            // several certificates share a code, only the first is checked.
            var matchingCertificate = Certificates.FirstOrDefault(x => string.Equals(x.Code, certificateCode, StringComparison.OrdinalIgnoreCase));
            if (matchingCertificate == null)
                return CertificateModuleMatchResult.NoMatch;

            if (!matchingCertificate.DeviceMatches(deviceType, deviceModel))
                return CertificateModuleMatchResult.IncorrectDevice;

            return CertificateModuleMatchResult.Match;
        }
    }
}
