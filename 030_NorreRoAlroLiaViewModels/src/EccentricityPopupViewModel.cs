/*
 * Presents a popup over an eccentricity page offering two choices: add another test or finish
 * eccentricity and move on. Both commands close the popup first and then hand control back to the
 * owning EccentricityViewModel, which decides where navigation goes. The translation name follows
 * that model's.
 */
using ISFS.WPF.Core;
using NorreRo.Core.ViewModels;
using System.Windows.Input;

namespace NorreRo.AlroLia.ViewModels
{
	public class EccentricityPopupViewModel : PopupBaseViewModel
	{
		#region Fields
		private readonly EccentricityViewModel _model;
		#endregion //Fields

		#region Constructors
		public EccentricityPopupViewModel(EccentricityViewModel model) : base(model.GetScreenName())
		{
			this._model = model;

			this.UpdateTranslations(true);
		}
		#endregion //Constructors
		
		#region Commands
		public ICommand NewTestCommand
		{
			get
			{
				return new DelegateCommand(() =>
				{
					// Closing happens before the model call so that any navigation or new test it
					// triggers is not covered by this popup.
					this.Close();
					this._model.NewTest(_model);
				});
			}
		}

		public ICommand NextTestCommand
		{
			get
			{
				return new DelegateCommand(() =>
				{
					this.Close();
					// Setting the completed flag first makes the model's MoveNext advance straight
					// away instead of checking the test results or showing the weighing
					// performance popup again.
					this._model.EccentricityCompleted();
					this._model.MoveNext(_model);
				});
			}
		}
		#endregion // Commands

		#region Public Properties
		#region TranslationName
		public override string TranslationName
		{
			// Returns "AlroLia" when no model is set.
			get { return _model != null ? _model.TranslationName : "AlroLia"; } 
		} 
		#endregion // TranslationName
		#endregion // Public Properties
	}
}
