/*
 * Helpers for Lockable: wrap a value with an initial lock state, or throw ValueLockedException
 * when a locked value is modified. The exception message names the calling member through
 * CallerMemberName.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using PRIRONOR.Certificates.Shared.Exceptions;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared
{
    public static class LockableExtensions
	{
		private const string _modificationLockedMessage = "{0} value modification is not allowed after it has been locked";

		/// <summary>
		/// The compiler fills memberName with the caller's member name, so a call from property
		/// Value reports "Value value modification...".
		/// </summary>
		public static void ThrowIfLockedAsModification<T>(this Lockable<T> lockable, [CallerMemberName] string memberName = "")
		{
			if (lockable.Locked)
			{
				throw new ValueLockedException(string.Format(CultureInfo.InvariantCulture, _modificationLockedMessage, memberName));
			}
		}

		public static Lockable<TValue> AsLockable<TValue>(this TValue obj, bool locked = false)
		{
			return new Lockable<TValue>(obj, locked);
		}
	}
}
