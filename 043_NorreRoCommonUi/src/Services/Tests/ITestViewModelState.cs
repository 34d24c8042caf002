/*
 * Exposes a test's TestId and two boolean states, setup and execution.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.CommonUi.Services.Tests
{
	public interface ITestViewModelState
	{
		TestId Id { get; }

		bool GetSetupState();

		bool GetExecutionState();
	}
}
