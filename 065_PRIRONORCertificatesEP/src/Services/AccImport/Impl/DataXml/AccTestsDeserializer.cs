using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml
{
    /// <summary>
    /// Reads the tests of an *.AccXml file: the embedded XSLT lays them out as <see cref="AccTests"/>,
    /// which is then deserialized.
    /// </summary>
    internal static class AccTestsDeserializer
    {
        private static readonly XmlSerializer TestsSerializer = new XmlSerializer(typeof(AccTests));

        /// <exception cref="AccTestsImportException">The data cannot be transformed or read.</exception>
        internal static AccTests DeserializeTests(Stream accXmlDataStream)
        {
            if (accXmlDataStream == null)
            {
                throw new ArgumentNullException(nameof(accXmlDataStream));
            }

            var xmlText = AccTransformer.ExtractAccTests(accXmlDataStream);
            try
            {
                using (var xmlReader = XmlReader.Create(new StringReader(xmlText)))
                {
                    return (AccTests)TestsSerializer.Deserialize(xmlReader);
                }
            }
            catch (Exception e)
            {
                throw new AccTestsImportException("Error deserializing ACC tests from the transformed XML document.", e);
            }
        }
    }
}
