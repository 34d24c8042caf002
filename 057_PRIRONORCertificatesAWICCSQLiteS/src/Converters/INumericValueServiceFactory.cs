/*
 * Creates a numeric value service bound to a given context resolver.
 */
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters
{
  public interface INumericValueServiceFactory
  {
    INumericValueService CreateService(IAWICCContextResolver ctxResolver);
  }
}
