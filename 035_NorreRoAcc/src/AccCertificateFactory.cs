using System;
using System.IO;
using System.Linq;
using System.Xml;
using Castle.MicroKernel.Registration;
using MT.CastleWindsor.Extensions;
using NorreRo.Core;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Acc
{
    /// <summary>
    /// Reads a saved ACC certificate back (a resumed certificate): the certificate's own serializer
    /// reads the document, the container wires the services the certificate works with, and the
    /// read certificate is registered as the one in work.
    /// </summary>
    public class AccCertificateFactory : ICertificateFactory
    {
        public ICertificate Deserialize(XmlDocument document, Type certificateType)
        {
            if (!typeof(AccCertificate).IsAssignableFrom(certificateType))
                throw new InvalidOperationException($"Type of {certificateType.Name} is not an ACC certificate type");

            var container = MiracalServiceLocator.Bootstrap.WindsorContainer;
            AccCertificate certificate;
            using (var serializer = container.Resolve<ISerializerFactory>().CreateSerializerFor<AccCertificate>())
            using (var reader = XmlReader.Create(new StringReader(document.OuterXml)))
            {
                reader.MoveToContent();
                certificate = serializer.Deserialize(reader);
            }

            container.ResolveDependencies(certificate);
            var type = certificate.GetType();
            container.Register(Component.For(type.GetInterfaces().Concat(new[] { type })).Instance(certificate)
                .Named(type.FullName + "-DESERIALIZED-" + Guid.NewGuid()).IsDefault());
            return certificate;
        }
    }
}
