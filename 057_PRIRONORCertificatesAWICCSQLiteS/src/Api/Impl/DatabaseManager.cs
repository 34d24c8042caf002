/*
 * Owns the SQLite database file for the current certificate context. It builds the entity model,
 * creates the schema when the file is flagged as needing one, lazily hands out a single
 * AWICCRootContainer connected to that file, and deletes the file on request. Every path and
 * initialization decision comes from the context's DatabaseFileInfo. The certificate context must
 * therefore be set before Initialize, Get or Delete are used, because otherwise the path is not
 * yet known.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using SQLite.CodeFirst;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Api.Impl
{
  public class DatabaseManager : IDatabaseManager, IAWICCContextResolver
  {
    private readonly ISqliteCertificateContext _certificateContext;
    private readonly IList<IDbModelConfigurator> _dbModelConfigurators;
    private readonly object @_lock = new object();

    /// <summary>
    /// Created on the first Get and reused afterwards, so all callers of this manager share one
    /// container and its tracked changes.
    /// </summary>
    private AWICCRootContainer _rootContainer;

    public DatabaseManager(IList<IDbModelConfigurator> dbModelConfigurators, ISqliteCertificateContext certificateContext)
    {
      _dbModelConfigurators = dbModelConfigurators ?? throw new ArgumentNullException(nameof(dbModelConfigurators));
      _certificateContext = certificateContext?? throw new ArgumentNullException(nameof(certificateContext));
    }

    private void CreateContainer()
    {
      // ForeignKeys = true turns on foreign-key enforcement for this connection; SQLite leaves it
      // off by default on each new connection.
      var sqliteConnection = new SQLiteConnection(new SQLiteConnectionStringBuilder
      {
        DataSource = _certificateContext.DatabaseFileInfo.Path, ForeignKeys = true
      }.ConnectionString);
      
      _rootContainer = new AWICCRootContainer(sqliteConnection, true, this);
    }

    public Task Initialize(DbModelBuilder modelBuilder, DbContext dbContext, CancellationToken cancellationToken)
    {
      foreach (var configurator in _dbModelConfigurators)
        configurator.Configure(modelBuilder);

      // Removed after the configurators run, so tables without an explicit name keep the entity
      // class name instead of a pluralized form.
      modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();


      // The configurators always run, so the model is complete for every context. Only schema
      // creation is skipped when the file already has a schema.
      if (!_certificateContext.DatabaseFileInfo.NeedsInitialization)
        return Task.CompletedTask;

      GenerateDatabase(modelBuilder, dbContext);
      return Task.CompletedTask;
    }

    private void GenerateDatabase(DbModelBuilder modelBuilder, DbContext dbContext)
    {
      // Building against the live connection yields the SQLite store model. SqliteSqlGenerator
      // turns that model into one script of CREATE statements, which is then run as a single
      // command.
      var generatedModel = modelBuilder.Build(dbContext.Database.Connection);

      var sqlGenerator = new SqliteSqlGenerator();
      var createTablesSql = sqlGenerator.Generate(generatedModel.StoreModel);

      var command = dbContext.Database.Connection.CreateCommand();
      command.CommandText = createTablesSql;
      // The connection is opened only for this script and closed in finally, so a failing
      // statement still closes the connection.
      dbContext.Database.Connection.Open();
      try
      {
        command.ExecuteNonQuery();
      }
      finally
      {
        dbContext.Database.Connection.Close();
      }
    }

    public Task Delete(CancellationToken cancellationToken)
    {
      // First Dispose container to release any lock on the file
      _rootContainer?.Dispose();

      if (File.Exists(_certificateContext.DatabaseFileInfo.Path))
        File.Delete(_certificateContext.DatabaseFileInfo.Path);

      return Task.CompletedTask;
    }

    public Task<string> GetLocation(CancellationToken cancellationToken)
    {
      return Task.FromResult(_certificateContext.DatabaseFileInfo.Path);
    }

    public AWICCRootContainer Get()
    {
      lock (@_lock)
      {
        // The lock ensures that concurrent first calls create one container, not several.
        if (_rootContainer == null)
          CreateContainer();
      }

      return _rootContainer;
    }
  }
}
