/*
 * Registers setup and execution validables under a TestId, hands back a state view, and
 * unregisters it.
 */
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Services.Tests
{
	public interface ITestViewModelStateFactory
	{
		void RegisterViewModelState(TestId id, IValidable setup, IValidable execution);

		ITestViewModelState GeTestViewModelState();

		void UnregisterViewModelState();
	}
}
