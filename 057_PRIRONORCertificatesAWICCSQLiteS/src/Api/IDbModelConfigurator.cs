/*
 * Lets separate components each add their entity mappings to one shared model builder.
 */
using System.Data.Entity;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Api
{
  public interface IDbModelConfigurator
  {
    void Configure(DbModelBuilder modelBuilder);
  }
}
