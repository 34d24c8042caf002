/*
 * Two independent lock contracts, one for the object and one for its setup.
 */
namespace PRIRONOR.Certificates.Shared.Domain {
	public interface ILockable {
		void Lock();
	}

	public interface ILockableSetup {
		void LockSetup();
	}
}
