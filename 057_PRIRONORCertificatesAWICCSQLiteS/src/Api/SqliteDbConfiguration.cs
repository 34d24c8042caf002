/*
 * Registers the System.Data.SQLite ADO.NET and EF6 provider factories with Entity Framework, so
 * models can be built and run over SQLite connections.
 */
using System.Data.Entity;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Api
{
  public class SqliteDbConfiguration: DbConfiguration
  {
    public SqliteDbConfiguration()
    {
      SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
      SetProviderFactory(
        "System.Data.SQLite.EF6",
        SQLiteProviderFactory.Instance);
      // The provider services are fetched from the EF6 factory but registered under the plain
      // invariant name that the connections use.
      SetProviderServices(
        "System.Data.SQLite",
        (System.Data.Entity.Core.Common.DbProviderServices)SQLiteProviderFactory.Instance
          .GetService(typeof(System.Data.Entity.Core.Common.DbProviderServices))); 
    }
  }
}
