/*
 * Deserializes XML from a stream through an XmlTextReader set to refuse DTDs and resolve no
 * external resources, then hands that reader to the inherited XmlReader overload of Deserialize.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Shared.Infrastructure
{
    // This class is created to avoid using unsafe (untrusted) code as defined in
    // https://docs.microsoft.com/en-us/visualstudio/code-quality/ca3076-xml-xslt-injection
    public class SafeXmlSerializer : XmlSerializer
    {
        public SafeXmlSerializer(System.Type type) : base(type)
        {
        }

        public new object Deserialize(Stream stream)
        {
            using (var readerSettings = new XmlTextReader(stream))
            {
                // With Prohibit, the reader throws as soon as it meets a DTD.
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;

                return Deserialize(readerSettings);
            }
        }
    }
}
