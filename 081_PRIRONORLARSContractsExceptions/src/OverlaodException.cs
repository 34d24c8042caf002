/*
 * Defines a DirectConnectionException subtype whose ErrorCode property always returns 1255.
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class OverlaodException : DirectConnectionException
    {
        public override int ErrorCode => 1255;
    }
}
