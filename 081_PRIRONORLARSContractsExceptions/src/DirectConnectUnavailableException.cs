using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    /// <summary>
    /// Raised when no direct-connect proxy can be reached, or it gives no reply.
    /// </summary>
    public class DirectConnectUnavailableException : DirectConnectionException
    {
        public override int ErrorCode => 1100;
    }
}
