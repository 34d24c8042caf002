/*
 * Opens a lookup dialog bound to a test load, which can then be switched, closed, pinned or
 * unpinned.
 */
using System;
using System.Threading.Tasks;

namespace NorreRo.CommonUi.Screens.TestLoadLookup
{
	public interface ITestLoadLookupDialogService
	{
		Boolean IsDialogOpen { get; }

		Boolean CanPinDialog { get; }

		Task OpenDialog(ITestLoadLookupWorkspace workspace, ITestLoad assosiatedTestLoad);

		void CloseDialog();

		void PinDialog();

		void UnpinDialog();

		void SwitchTestLoad(ITestLoad testLoad);
	}
}
