using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.DDD.Core.Infrastructure.Exceptions;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Api.Impl
{
  public class SqlLiteCertificateContext : ISqliteCertificateContext
  {
    private readonly ICertificateStoragePathProvider _storagePathProvider;
    private string _contextName;
    private string _certificateCode;

    public string ContextName
    {
      get
      {
        if(string.IsNullOrEmpty(_contextName))
          throw  new InvalidOperationException("Context not yet set");
        
        return _contextName;
      }
    }

    public SqlLiteCertificateContext(ICertificateStoragePathProvider storagePathProvider)
    {
      _storagePathProvider = storagePathProvider ?? throw new ArgumentNullException(nameof(storagePathProvider));
    }
    
    /// <summary>
    /// Records the certificate and applies onFileExistsBehavior to an existing file at path. Only
    /// Open keeps the schema as it is; a new, overwritten or replaced file is flagged for initialization.
    /// </summary>
    public Task SetContext(string contextName, string certificateCode, string path, CancellationToken cancellationToken, OnFileExistsBehavior onFileExistsBehavior = OnFileExistsBehavior.Fail)
    {
      _contextName = contextName;
      _certificateCode = certificateCode;
      
      if (File.Exists(path))
      {
        switch (onFileExistsBehavior)
        {
          case OnFileExistsBehavior.Open:
            break;
          case OnFileExistsBehavior.Fail:
            throw new ArgumentException($"File {path} for this certificate already exists");
          case OnFileExistsBehavior.Overwrite:
            File.Delete(path);
            break;
          case OnFileExistsBehavior.ReplaceAndBackupExisting:
            // The previous file is kept beside the new one as <file>.bak (an older backup is replaced).
            File.Move(path, path + ".bak", true);
            break;
          default:
            throw new ArgumentOutOfRangeException(nameof(onFileExistsBehavior), onFileExistsBehavior, null);
        }
      }

      // Open on an existing file keeps its schema; any file that does not exist yet is
      // flagged for initialization.
      DatabaseFileInfo = new SqliteFileInfo(path, onFileExistsBehavior != OnFileExistsBehavior.Open || !File.Exists(path));
      
      return Task.CompletedTask;
    }
    
    public async Task SetContext(string certificateId, string certificateCode, CancellationToken cancellationToken, OnFileExistsBehavior onFileExistsBehavior = OnFileExistsBehavior.Fail)
    {
      // The file is named <storage path>\<storage name>.db. The storage name comes from
      // certificateId and the folder from certificateCode.
      await SetContext(certificateId, certificateCode, Path.Combine(_storagePathProvider.GetStoragePath(certificateCode), _storagePathProvider.GetStorageName(certificateId) + ".db"), cancellationToken, onFileExistsBehavior);
    }

    public SqliteFileInfo DatabaseFileInfo { get; private set; }

    public string CertificateCode => _certificateCode;
  }
}
