/*
 * Kind of change to an item: added (0), changed (1) or removed (2).
 */
namespace PRIRONOR.Certificates.Shared.Enums
{
    public enum ChangeType
    {
        Added = 0,
        Changed = 1,
        Removed = 2
    }
}
