/*
 * Immutable pair of a database file path and a flag telling whether the schema must still be
 * created.
 */
namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Api
{
  public struct SqliteFileInfo
  {
    public SqliteFileInfo(string path, bool needsInitialization)
    {
      Path = path;
      NeedsInitialization = needsInitialization;
    }

    public string Path { get; }

    public bool NeedsInitialization { get; }
  }
}
