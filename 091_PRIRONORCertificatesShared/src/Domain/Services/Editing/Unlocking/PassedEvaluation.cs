namespace PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking
{
    /// <summary>
    /// A unlockable and the result of checking to unlocking it
    /// </summary>
    public record PassedEvaluation<T> : UnlockEvaluation<T>
    {
        /// <summary>
        /// Construct a passed evaluation
        /// </summary>
        public PassedEvaluation(T Unlockable) : base(Unlockable, true)
        {
        }
    }
}
