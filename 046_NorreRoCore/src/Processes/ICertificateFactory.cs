/*
 * A dispatcher picks a certificate factory for an assembly. The factory deserializes an XML
 * document into a given certificate type.
 */
using System.Reflection;
using System.Xml;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.Processes
{
    public interface ICertificateFactoryDispatcher
    {
        ICertificateFactory GetCertificateFactory(Assembly factoryAssembly);
    }

    public interface ICertificateFactory
    {
        ICertificate Deserialize(XmlDocument document, System.Type certificateType);
    }
}
