/*
 * Keeps a memo string that can be set and read back.
 */
namespace PRIRONOR.Certificates.Shared.Repositories
{
    public interface IMemoStoreService
    {
        void SetMemo(string memo);
        string GetMemo();
    }
}
