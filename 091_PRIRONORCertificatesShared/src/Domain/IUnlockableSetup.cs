/*
 * Setup-unlock contracts: a parameterless one, and a generic one that receives an
 * unlock-evaluating service for T.
 */
using PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking;

namespace PRIRONOR.Certificates.Shared.Domain {
	public interface IUnlockableSetup {
		void UnlockSetup();
	}

	public interface IUnlockableSetup<T> {
		void UnlockSetup(IUnlockSetupEvaluatingService<T> evaluatingService);
	}
}
