/*
 * Applies an XSLT stylesheet embedded in the assembly to service document XML and returns the
 * transformed text as a string. The stylesheet is found under the namespace of
 * ServiceDocumentWeightSetReadService followed by ".ws-transform.xslt", compiled once on first use
 * and shared by all later calls.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Weightsets.Imp
{
    internal static class WeighSetTransformer
    {
        /// <summary>
        /// Lazy with the default mode is thread-safe and caches an exception thrown by the factory,
        /// so a failed load is rethrown on every later access and not retried.
        /// </summary>
        private static readonly Lazy<XslCompiledTransform> XslTransform = new Lazy<XslCompiledTransform>(() => LoadTransform());

        private static XslCompiledTransform LoadTransform()
        {
            var type = typeof(ServiceDocumentWeightSetReadService);
            var resourceName = type.Namespace + ".ws-transform.xslt";
            using var res = type.Assembly.GetManifestResourceStream(resourceName);
            // This exception is thrown outside the try below, so it reaches the caller as
            // InvalidOperationException and is not wrapped here.
            if (res == null)
            {
                throw new InvalidOperationException("Unable to open resource " + resourceName);
            }

            try
            {
                using var reader = XmlReader.Create(res); //this is for the XLST transform - NOT for the rpt style sheet file (not an XML file)..
                var xct = new XslCompiledTransform();
                xct.Load(reader);
                return xct;
            }
            catch (Exception e)
            {
                throw new WeightSetImportException("Unable to prepare XSLT transform.", e);
            }
        }

        internal static string ExtractAndTransformWeightsets(Stream sourceDataXml)
        {
            try
            {
                using var rawDataReader = XmlReader.Create(sourceDataXml);
                var output = new System.Text.StringBuilder();
                using var sw = new StringWriter(output);
                // A load failure raised through Value is also caught below and wrapped a second
                // time. The null argument list means no stylesheet parameters are passed.
                XslTransform.Value.Transform(rawDataReader, null, sw);
                return output.ToString();
            }
            catch (Exception e)
            {
                throw new WeightSetImportException("Error transforming source document XML using XSLT transform.", e);
            }
        }
    }
}
