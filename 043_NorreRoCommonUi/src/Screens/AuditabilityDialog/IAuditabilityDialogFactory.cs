using System;
using NorreRo.CommonUi.Screens.AuditabilityDialog.ViewModel;

namespace NorreRo.CommonUi.Screens.AuditabilityDialog
{
	/// <summary>
	///  Provides a factory abstraction for constructing AuditabilityDialog view models.
	/// </summary>
	public interface IAuditabilityDialogFactory
	{
		/// <summary>
		///  Creates a new view model.
		/// </summary>
		/// <returns> A fully prepared view model.</returns>
		AuditabilityDialogViewModel Create();

		/// <summary>
		///  Creates a new view model.
		/// </summary>
		/// <param name="nawiInstrument">A boolean indicating whether this view should be configured for NAWI or MIRA environments.</param>
		/// <returns> A fully prepared view model.</returns>
		AuditabilityDialogViewModel CreateForNAWI(Boolean nawiInstrument);
		
		/// <summary>
		///  Resource releasing.
		/// </summary>
		/// <param name="model"> A model to be released.</param>
		void Release(AuditabilityDialogViewModel model);
	}
}
