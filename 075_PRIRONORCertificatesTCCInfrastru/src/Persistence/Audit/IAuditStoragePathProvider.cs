/*
 * Contract mapping certificate ids and codes to audit storage names and file paths.
 */
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Audit
{
    public interface IAuditStoragePathProvider
    {
        string GetStorageName(string certificateId);

        string GetStorageFilePath(string certificateId, string certificateCode);
    }
}
