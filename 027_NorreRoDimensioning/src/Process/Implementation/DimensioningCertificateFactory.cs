/*
 * Turns an XML document back into a DimensioningCertificate. The requested type is checked first,
 * a serializer is fetched through the service locator's ISerializerFactory, and the document's
 * markup is reread through an XmlReader.
 */
namespace NorreRo.Dimensioning.Process.Implementation
{
    using System;
    using System.IO;
    using System.Xml;

    using CommonServiceLocator;

    using NorreRo.Core.Processes;

    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.DIM.Models;

    public class DimensioningCertificateFactory : ICertificateFactory
    {
        public ICertificate Deserialize(XmlDocument document, Type certificateType)
        {
            // Only the exact DimensioningCertificate type is accepted, so a subclass or any other
            // type throws.
            if (certificateType != typeof(DimensioningCertificate))
            {
                throw new InvalidOperationException($"Type of {certificateType.Name} is not valid 'DimensioningCertificate type'");
            }

            using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<DimensioningCertificate>())
            {
                using (var reader = XmlReader.Create(new StringReader(document.OuterXml)))
                {
                    // Skips any declaration or whitespace so the reader sits on the root element
                    // before deserializing.
                    reader.MoveToContent();
                    return serializer.Deserialize(reader);
                }
            }
        }
    }
}
