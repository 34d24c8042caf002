/*
 * Guards changes to a Lockable value by throwing ValueLockedException once Locked is true, naming
 * the calling member in the message.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using PRIRONOR.Certificates.Shared.Exceptions;

namespace PRIRONOR.Certificates.Shared.Extensions
{
    public static class LockableExtensions
    {
        private const string _modificationLockedMessage =
            "{0} value modification is not allowed after it has been locked";

        /// <summary>
        /// CallerMemberName fills in the caller's name; a call from a setter of property Rate gives
        /// "Rate value modification is not allowed after it has been locked".
        /// </summary>
        public static void ThrowIfLockedAsModification<T>(
            this Lockable<T> lockable,
            [CallerMemberName] string memberName = "")
        {
            if (lockable.Locked)
            {
                throw new ValueLockedException(
                    string.Format(
                        CultureInfo.InvariantCulture, _modificationLockedMessage, memberName));
            }
        }
    }
}
