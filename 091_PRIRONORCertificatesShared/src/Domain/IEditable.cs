/*
 * Editability contracts that add a CanEdit query to the lock interfaces. The generic setup variant
 * also requires unlocking through an evaluating service.
 */
namespace PRIRONOR.Certificates.Shared.Domain {
	public interface IEditable : ILockable {
		bool CanEdit { get; }
	}

	public interface IEditableSetup : ILockableSetup {
		bool CanEditSetup { get; }
	}

	public interface IEditableSetup<T> : ILockableSetup, IUnlockableSetup<T> {
		bool CanEditSetup { get; }
	}
}
