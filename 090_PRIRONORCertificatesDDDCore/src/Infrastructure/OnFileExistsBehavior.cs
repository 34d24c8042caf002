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
        Use = 2,

        /// <summary> Names the storage contexts use for the same three behaviours. </summary>
        Throw = ThrowException,
        Fail = ThrowException,
        Delete = Overwrite,
        Truncate = Overwrite,
        Open = Use,
        Override = Use,
        UpdateExisting = Use,

        /// <summary> Replaces the existing file and keeps a backup copy of it. </summary>
        ReplaceAndBackupExisting = 3
    }
}
