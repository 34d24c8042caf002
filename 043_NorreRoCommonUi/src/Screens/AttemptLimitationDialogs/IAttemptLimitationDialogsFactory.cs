using NorreRo.CommonUi.Screens.AttemptLimitationDialogs.ViewModel;
using NorreRo.Engine.ViewModels;

namespace NorreRo.CommonUi.Screens.AttemptLimitationDialogs
{
	/// <summary>
	///  Provides a factory interface for view models of update limited dialogs.
	/// </summary>
	public interface IAttemptLimitationDialogsFactory
	{
		/// <summary>
		///  Creates a new view model for the limit reached dialog.
		/// </summary>
		/// <returns> A newly created prepared view model.</returns>
		UpdateLimitReachedDialogViewModel CreatedLimitReached();

		/// <summary>
		///  Creates a new view model for the limit exceeded dialog.
		/// </summary>
		/// <returns> A newly created prepared view model.</returns>
		UpdateLimitExceededDialogViewModel CreatedLimitExceeded();

		/// <summary>
		///  Destroys all dependencies of the arguments reference.
		/// </summary>
		/// <param name="model"> Definition of the view model that requires destruction.</param>
		void Release(WorkspaceModel model);
	}
}
