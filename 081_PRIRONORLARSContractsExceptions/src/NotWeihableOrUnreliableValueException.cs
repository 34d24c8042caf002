/*
 * Defines a DirectConnectionException subtype whose only member overrides ErrorCode to return
 * 1400.
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class NotWeihableOrUnreliableValueException : DirectConnectionException
    {
        public override int ErrorCode => 1400;
    }
}
