using NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcManualSwitchDialog.ViewModel;
using NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcOptOutDialog.ViewModel;
using NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcRestartTestDialog.ViewModel;

namespace NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs
{
	/// <summary>
	/// Factory for LMDC manual switch workspaces.
	/// </summary>
	public interface ICaptureMethodSwitchDialogsFactory
	{
		/// <summary>
		/// Creates the dialog for switching from LMDC capture to manual capture.
		/// </summary>
		LmdcManualSwitchDialogViewModel CreateLmdcToManual();

		/// <summary>
		/// Creates the dialog that restarts the test after the capture method changes.
		/// </summary>
		LmdcRestartTestDialogViewModel CreateRestartTest();

		/// <summary>
		/// The type argument is passed through to the created view model's type. Release any model
		/// from this factory through Release.
		/// </summary>
		LmdcOptOutDialogViewModel<T> CreateLmdcOptOut<T>();

		/// <summary>
		/// Destroys the underlying data of a model.
		/// </summary>
		/// <param name="model"> The model to destroy.</param>
		void Release(object model);
	}
}
