/*
 * Extends the certificate context with the SQLite file path and a flag saying whether its schema
 * must still be created.
 */
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Api
{
  public interface ISqliteCertificateContext: ICertificateContext
  {
    SqliteFileInfo DatabaseFileInfo { get; }
  }
}
