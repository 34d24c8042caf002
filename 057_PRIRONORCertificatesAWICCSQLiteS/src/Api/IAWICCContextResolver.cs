/*
 * Declares how callers obtain the shared AWICCRootContainer for the current database.
 */
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Api
{
  public interface IAWICCContextResolver
  {
    AWICCRootContainer Get();
  }
}
