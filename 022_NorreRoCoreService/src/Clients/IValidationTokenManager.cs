namespace NorreRo.Core.Service.Clients
{
    /// <summary>
    /// Keeps the validation token valid on the server side.
    /// </summary>
    public interface IValidationTokenManager
    {
        /// <summary>
        /// Check validation token validity and extend it when check expiry time is met.
        /// </summary>
        void KeepTokenAlive();
    }
}
