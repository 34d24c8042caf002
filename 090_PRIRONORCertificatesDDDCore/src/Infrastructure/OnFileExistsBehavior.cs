namespace PRIRONOR.Certificates.DDD.Core.Infrastructure
{
    /// <summary>
    /// The values are explicit, so stored or serialized numbers stay stable if members are
    /// reordered.
    /// </summary>
    public enum OnFileExistsBehavior : int
    {
        ThrowException = 0,
        Overwrite =1,
        Use = 2
    }
}
