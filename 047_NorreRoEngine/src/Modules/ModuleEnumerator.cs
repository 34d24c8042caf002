/*
 * Finds module manifest files under the configured root folder with a glob pattern, reads each
 * through a reader chosen by the namespace of the XML root, and yields the manifests tagged with
 * their folder. Enumeration is lazy: files are opened and parsed only as the caller iterates, so a
 * malformed file throws partway through the sequence.
 */
namespace NorreRo.Engine.Modules
{
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Linq;
    using global::NorreRo.Engine.Modules.Manifest;
    using global::NorreRo.Engine.Modules.Manifest.Readers;
    using global::NorreRo.Engine.Settings;

    public class ModuleEnumerator : IModuleEnumerator
    {
        private readonly IEngineSettings _engineSettings;
        private readonly IModuleManifestReaderFactory _moduleManifestReaderFactory;

        public ModuleEnumerator(IEngineSettings engineSettings, IModuleManifestReaderFactory moduleManifestReaderFactory)
        {
            _engineSettings = engineSettings;
            _moduleManifestReaderFactory = moduleManifestReaderFactory;
        }

        public IEnumerable<CertModuleManifest> EnumerateManifests()
        {
            var root = _engineSettings.ModulesManifestsRootFolder;
            // Empty settings fall back to the working directory and to a pattern for
            // CertificateManifest.xml files below a bin folder at any depth.
            if (string.IsNullOrEmpty(root))
                root = ".";
            var globPattern = _engineSettings.ModulesManifestsGlobPattern;
            if (string.IsNullOrEmpty(globPattern))
                globPattern = @"**\bin\**\CertificateManifest.xml";
            foreach (var path in GlobFileSearch.FindFiles(globPattern, root))
            {
                var manifest = ReadManifest(path);
                if (manifest == null) continue;
                manifest.FolderPath = Path.GetDirectoryName(path);

                yield return manifest;
            }
        }
        private CertModuleManifest ReadManifest(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                var xmlDoc = XDocument.Load(stream);
                var ns = xmlDoc.Root?.Name.Namespace;
                // XName.Namespace is never null, so this skips only a document without a root; a
                // root with no namespace reaches the factory as an empty name.
                if (ns == null) return null;

                return _moduleManifestReaderFactory.CreateByNamespace(ns.NamespaceName).ReadManifest(xmlDoc);
            }
        }
    }
}
