/*
 * Reads a version-1 module manifest: the constructor loads an XSD embedded in the assembly, and
 * ReadManifest validates each document against it, deserializes it into the generated
 * CertificateModuleManifest DTO and maps that into CertModuleManifest. Schema load errors and
 * validation errors are rethrown from their handlers, so an invalid document surfaces as an
 * exception rather than as a partial manifest.
 */
namespace NorreRo.Engine.Modules.Manifest.Readers.V1
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    public class V1ModuleManifestReader : IModuleManifestReader
    {
        /// <summary>
        /// Equals the namespace in the DTO's XmlRoot and XmlType attributes, which the serializer
        /// needs the document root to match.
        /// </summary>
        public const string Ns = "http://mt.com/em/mcp/modulemanifest/V1";

        private readonly XmlSchemaSet _schemaSet;
        private readonly XmlSerializer _serializer = new XmlSerializer(typeof(CertificateModuleManifest));

        public V1ModuleManifestReader()
        {
            _schemaSet = new XmlSchemaSet();
            using (var stream = GetType().Assembly.GetManifestResourceStream(@"NorreRo.Engine.Modules.Manifest.Readers.V1.CertificateModuleManifest.xsd"))
            {
                if (stream == null)
                {
                    throw new ArgumentException(@"Unable to to load schema from NorreRo.Engine.Modules.Manifest.Readers.V1.CertificateModuleManifest.xsd");
                }
                using (var reader = XmlReader.Create(stream))
                {
                    var schema = XmlSchema.Read(reader, (s, a) => { throw a.Exception; });
                    _schemaSet.Add(schema);
                }
            }
        }

        public CertModuleManifest ReadManifest(XDocument manifestXml)
        {
            if (manifestXml == null)
                throw new ArgumentNullException(nameof(manifestXml));

            manifestXml.Validate(_schemaSet, (s, a) => { throw a.Exception; });

            CertificateModuleManifest dto;
            using (var reader = manifestXml.CreateReader())
                dto = (CertificateModuleManifest)_serializer.Deserialize(reader);

            return new CertModuleManifest(dto.ModuleName, dto.Certificates
                .Select(manifest => new CertificateManifest(manifest.Code, manifest.Devices.SelectSafe(device =>
                    new CertificateManifestDevice(device.Type, device.Models.SelectSafe(model => model.name)))))
                , dto.EntryAssemblyName);
        }
    }

    public static class SafeLinqExtensions
    {
        //replaces null linq selector lists with empty lists
        public static IEnumerable<TResult> SelectSafe<TSource, TResult>(this IEnumerable<TSource> sourceEnumerable, Func<TSource, TResult> selector)
        {
            // Evaluation stays deferred; the ReadOnlyCollection constructors downstream call
            // ToList and run it at once.
            return (sourceEnumerable == null) ? Enumerable.Empty<TResult>() : sourceEnumerable.Select(selector);
        }
    }
}
