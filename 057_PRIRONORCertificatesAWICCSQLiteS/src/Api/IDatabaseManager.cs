/*
 * Defines the lifecycle of the certificate database. Initialize applies the entity model to a
 * builder and context, Delete removes the store, and GetLocation reports where the store lives.
 */
using System.Data.Entity;
using System.Data.SQLite;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Api
{
  public interface IDatabaseManager
  {
    Task Initialize(DbModelBuilder modelBuilder, DbContext dbContext, CancellationToken cancellationToken);
    Task Delete(CancellationToken cancellationToken);
    Task<string> GetLocation(CancellationToken cancellationToken);
  }
}
