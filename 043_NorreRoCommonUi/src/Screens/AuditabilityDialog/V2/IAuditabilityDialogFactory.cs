using NorreRo.CommonUi.Screens.AuditabilityDialog.V2.ViewModel;
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.AuditabilityDialog.V2
{
	/// <summary>
	///  Provides a factory abstraction for constructing AuditabilityDialog view models.
	/// </summary>
	public interface IAuditabilityDialogFactory
	{
		/// <summary>
		///  Creates a new view model.
		/// </summary>
		/// <param name="translations">current Translations</param>
		/// <returns> A fully prepared view model.</returns>
		AuditabilityDialogViewModel Create(Translation translations);

		/// <summary>
		///  Resource releasing.
		/// </summary>
		/// <param name="model"> A model to be released.</param>
		void Release(AuditabilityDialogViewModel model);
	}
}
