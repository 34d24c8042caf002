namespace PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking
{
    /// <summary>
    /// A unlockable and the result of checking to unlocking it
    /// </summary>
    public abstract record UnlockEvaluation<T>(T Unlockable, bool Result);
}
