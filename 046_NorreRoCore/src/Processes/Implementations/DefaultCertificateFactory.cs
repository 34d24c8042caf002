using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using System;
using System.Linq;
using System.Xml;
using Castle.MicroKernel.Registration;
using static NorreRo.Core.MiracalServiceLocator;
using MT.CastleWindsor.Extensions;

namespace NorreRo.Core.Processes.Implementations
{
  public class DefaultCertificateFactory: ICertificateFactory
  {
    public ICertificate Deserialize(XmlDocument document, Type certificateType)
    {
      // If the document does not deserialize to an ICertificate, cert is null and the next lines
      // throw.
      ICertificate cert;
      using (var reader = new XmlNodeReader(document))
        cert = new System.Xml.Serialization.XmlSerializer(certificateType).Deserialize(reader) as ICertificate;
      var windsorContainer = Bootstrap.WindsorContainer;
      // Dependencies are filled in before registration so the registered instance is already
      // complete.
      windsorContainer.ResolveDependencies(cert);
      var certType = cert.GetType();
      // The instance is registered under every interface it implements and under its own type.
      // OnlyNewServices skips services that already have a registration: a second certificate of the
      // same type (FLV's import from a repair certificate) finds them all taken and is not
      // registered, so the fixed name never clashes and the open certificate stays registered.
      windsorContainer.Register(Component.For(certType.GetInterfaces().Concat(new[] {certType})).Instance(cert).Named(certType.FullName + "-DESERIALIZED").OnlyNewServices().IsDefault());
      return cert;
    }
  }
}
