using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    /// <summary>
    /// Raised when a file from the device cannot be read as the expected message.
    /// </summary>
    public class MessageNotRecognizedException : DirectConnectionException
    {
        public override int ErrorCode => 1300;
    }
}
