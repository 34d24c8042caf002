/*
 * Lazily reads one XML lookup file for each type T, validates it against an XSD embedded in T's
 * assembly, and caches the result as a static singleton. LookupName, SchemaName and
 * AdditionalLookupFolder must be set before Instance is first read, because the Lazy runs
 * DeserializeLookup only once. ResetInstance makes the next read reload the file with the current
 * settings. Match and its two bound helpers give derived lookups a range test where each bound is
 * optional and can be inclusive or exclusive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using NorreRo.Core.LookupFiles;
using CommonServiceLocator;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.Common
{
    public class LookupFilesDeserilizer<T> : BaseLookupFile
    where T : new()
    {
        /// <summary>
        /// The static fields are separate for each closed generic type, so every T has its own
        /// cache and its own settings.
        /// </summary>
        private static Lazy<T> instance = new Lazy<T>(DeserializeLookup);

        public static string LookupName { get; set; } = string.Empty;

        public static string SchemaName { get; set; } = string.Empty;

        public static string AdditionalLookupFolder { get; set; } = string.Empty;

        public static string LookupFolder => Path.Combine(RootDirectory, "LookupFiles", AdditionalLookupFolder);

        public static T Instance => instance.Value;

        public static void ResetInstance()
        {
            instance = null;
            instance = new Lazy<T>(DeserializeLookup);
        }

        /// <summary>
        /// A null bound leaves that side open, and a null inclusive flag counts as exclusive.
        /// Example: lower bound 10 with a null flag rejects 10 and accepts 10.5.
        /// </summary>
        protected static bool Match(double? lowerValue, bool? incluseLowerValue, double? upperValue, bool? inclusiveUpperValue, double value)
        {
            return LowerBoundMatch(lowerValue, incluseLowerValue, value) &&
                   UpperBoundMatch(upperValue, inclusiveUpperValue, value);
        }

        protected static bool LowerBoundMatch(double? boundValue, bool? incluseve, double value)
        {
            if (!boundValue.HasValue)
            {
                return true;
            }

            return incluseve.GetValueOrDefault() ? value.GreaterThanOrAlmostEqual(boundValue) : value > boundValue;
        }

        protected static bool UpperBoundMatch(double? boundValue, bool? incluseve, double value)
        {
            if (!boundValue.HasValue)
            {
                return true;
            }

            return incluseve.GetValueOrDefault() ? value.LessThanOrAlmostEqual(boundValue) : boundValue > value;
        }

        private static T DeserializeLookup()
        {
            var type = typeof(T);

            // Example: type RangeTable in namespace A.B, with neither name set, reads
            // <LookupFolder>\RangeTable.xml against the resource A.B.xsd.RangeTable.xsd.
            var name = string.IsNullOrEmpty(LookupName) ? type.Name : LookupName;

            var schema = GetSchemaFromResources(
                string.IsNullOrEmpty(SchemaName) ? type.Namespace + ".xsd." + name + ".xsd" : SchemaName,
                type);

            using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<T>())
            {
                var settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                // Every validation error, and every warning since warnings are switched on above,
                // is thrown. The Lazy then rethrows that exception on each later Instance read
                // until ResetInstance is called.
                settings.ValidationEventHandler += ((x, y) => { throw y.Exception; });
                settings.Schemas.Add(schema);

                using (var reader = XmlReader.Create(Path.Combine(LookupFolder, name + ".xml"), settings))
                {
                    return serializer.Deserialize(reader);
                }
            }
        }

        private static XmlSchema GetSchemaFromResources(string resourceName, Type type)
        {
            var returnValue = new XmlSchema();
            var assembly = Assembly.GetAssembly(type);
            using (var schemaStream = assembly.GetManifestResourceStream(resourceName))
            {
                // A schema that fails to parse also throws rather than yielding an empty schema.
                returnValue = XmlSchema.Read(schemaStream, (x, y) => { throw y.Exception; });
            }
            return returnValue;
        }
    }
}
