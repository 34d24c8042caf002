/*
 * Carries the outcome of an instance lock attempt: a success flag and, on failure, a message for
 * the user.
 */
namespace NorreRo.InstanceLock
{
    public struct AcquireLockResult
    {
        /// <summary>
        /// Shared success value with no message; the one-argument constructor always produces a
        /// failure.
        /// </summary>
        public static readonly AcquireLockResult Success = new AcquireLockResult(true, null);
        
        public AcquireLockResult(string errorMessage)
        {
            IsSuccessful = false;
            ErrorMessage = errorMessage;
        }

        public AcquireLockResult(bool isSuccessful, string errorMessage)
        {
            IsSuccessful = isSuccessful;
            ErrorMessage = errorMessage;
        }

        public bool IsSuccessful { get; }

        public string ErrorMessage { get; }
    }
}
