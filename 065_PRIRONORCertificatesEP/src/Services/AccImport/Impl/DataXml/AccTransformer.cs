using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Xsl;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml
{
    internal static class AccTransformer
    {
        /// <summary>
        /// The compiled transform is built once, on first use, and shared by all calls; Lazy's
        /// default mode is thread-safe, so concurrent first calls compile it only once.
        /// </summary>
        private static readonly Lazy<XslCompiledTransform> XslTransform = new Lazy<XslCompiledTransform>(() => LoadTransform());


        /// <returns>The resource-located XSLT tranform.</returns>
        private static XslCompiledTransform LoadTransform()
        {
            var thisType = typeof(AccTransformer);
            // The resource name must match the assembly's embedded resource, which is this
            // namespace plus the file name; moving the class to another namespace breaks the
            // lookup.
            var resourceName = thisType.Namespace + ".extract-acc-tests.xslt";
            using (var xsltStream = thisType.Assembly.GetManifestResourceStream(resourceName))
            {
                // GetManifestResourceStream returns null rather than throwing when the resource is
                // absent.
                if (xsltStream == null)
                {
                    throw new InvalidOperationException($"Unable to open resource {resourceName}");
                }

                try
                {
                    using (var xsltReader = XmlReader.Create(xsltStream))
                    {
                        var transform = new XslCompiledTransform();
                        transform.Load(xsltReader);

                        return transform;
                    }
                }
                catch (Exception e)
                {
                    throw new AccTestsImportException("Unable to prepare XSLT transform.", e);
                }
            }
        }

        /// <summary>
        /// Transforms raw data from an *.AccXml file into an *.msxtests-able XML file by applying embedded XSLT transform.
        /// </summary>
        /// <param name="sourceDataXml"> Raw data from an *.AccXml file.</param>
        /// <returns> A cleaned-up version of an *.AccXml file ready to be imported.</returns>
        /// <exception cref="AccTestsImportException">Unable to extract acc tests.</exception>
        internal static string ExtractAccTests(Stream sourceDataXml)
        {
            try
            {
                using (var sourceReader = XmlReader.Create(sourceDataXml))
                {
                    var outputStringBuilder = new StringBuilder();
                    using (var outputWriter = new StringWriter(outputStringBuilder))
                    {
                        // The whole transformed document is buffered in memory as a string, with
                        // no XSLT arguments passed.
                        XslTransform.Value.Transform(sourceReader, null, outputWriter);
                    }

                    return outputStringBuilder.ToString();
                }
            }
            catch (Exception e)
            {
                throw new AccTestsImportException("Error transforming source document XML using XSLT transform.", e);
            }
        }
    }
}
