using NorreRo.CommonUi.Screens.CancelTestDialog.ViewModel;
using NorreRo.Engine.ViewModels;

namespace NorreRo.CommonUi.Screens.CancelTestDialog
{
	/// <summary>
	///  Provides factory methods for cancel test dialogs.
	/// </summary>
	public interface ICancelTestDialogFactory
	{
		/// <summary>
		///  Creates an abandon test dialog.
		/// </summary>
		/// <returns> Created view model for abandon test dialog.</returns>
		AbandonTestDialogViewModel CreateAbandonDialog();

		/// <summary>
		///  Creates an restart test dialog.
		/// </summary>
		/// <returns> Created view model for restart test dialog.</returns>
		RestartTestDialogViewModel CreateRestartDialog();

		/// <summary>
		/// Create a restart test dialog. If dismissable flag is set to false then no cancel or close button will be shown
		/// </summary>
		/// <param name="dismissable">Flag to set if the dialog is dismissable (cancellable)</param>
		/// <returns>Created view model for restart test dialog.</returns>
		RestartTestDialogViewModel CreateRestartDialog(bool dismissable);

		/// <summary>
		///  Destroys the underlying data of a model.
		/// </summary>
		/// <param name="model"> The model to destroy.</param>
		void Release(WorkspaceModel model);
	}
}
