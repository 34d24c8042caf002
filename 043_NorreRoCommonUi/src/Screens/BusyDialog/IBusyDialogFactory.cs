using NorreRo.CommonUi.Screens.BusyDialog.ViewModel;

namespace NorreRo.CommonUi.Screens.BusyDialog
{
	/// <summary>
	/// Creates a new instance of view model for a busy dialog
	/// </summary>
	public interface IBusyDialogFactory
	{
		/// <summary>
		/// Creates a new instance of view model for a busy dialog
		/// </summary>
		/// <param name="busyDialogTranslations">Translation container with translations for the view</param>
		/// <returns>a created view model</returns>
		BusyDialogViewModel Create(BusyDialogTranslations busyDialogTranslations);

		/// <summary>
		/// Creates a new instance of view model for a busy dialog, based on predefined reason for the wait
		/// </summary>
		/// <param name="reason">Predefined reason for busy state</param>
		/// <returns>a created view model</returns>
		BusyDialogViewModel Create(PredefinedReason reason);
	}
}
