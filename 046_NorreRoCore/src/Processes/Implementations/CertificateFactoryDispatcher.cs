/*
 * Picks the certificate factory for an assembly: a registered factory whose exact type the
 * assembly defines, else a new instance of the assembly's first factory type, else the one from
 * Proxy.Current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace NorreRo.Core.Processes.Implementations
{
  public class CertificateFactoryDispatcher : ICertificateFactoryDispatcher
  {
    private readonly IEnumerable<ICertificateFactory> _certificateFactories;

    public CertificateFactoryDispatcher( IEnumerable<ICertificateFactory> certificateFactories ) => _certificateFactories = certificateFactories;

    public ICertificateFactory GetCertificateFactory( Assembly factoryAssembly ) {
      var currentType = typeof(ICertificateFactory);
      var factories = factoryAssembly.GetTypes().Where( currentType.IsAssignableFrom ).ToList();
      if ( factories.Any() ) {
        // Contains compares exact runtime types, so a registered factory whose type only derives
        // from a listed type does not match.
        var currentFactory = _certificateFactories.Where( f => factories.Contains( f.GetType() ) ).FirstOrDefault();
        // Activator.CreateInstance needs a public parameterless constructor on the chosen type.
        return currentFactory ?? Activator.CreateInstance( factories.First() ) as ICertificateFactory;
      }
      return Proxy.Current.Get<ICertificateFactory>();
    }
  }
}
