/*
 * Backs the popup shown after an eccentricity test, letting the user either add another test or
 * finish eccentricity and move on. Both commands close the popup before acting on the owning
 * EccentricityViewModel, which also supplies the screen name and the translation name.
 */
namespace NorreRo.Vsc.ViewModels
{
    using NorreRo.Core.ViewModels;
    using ISFS.WPF.Core;
    using System.Windows.Input;

    public class EccentricityPopupViewModel : PopupBaseViewModel
    {
        private readonly EccentricityViewModel _model;

        public EccentricityPopupViewModel(EccentricityViewModel model)
            : base(model.GetScreenName())
        {
            // _model is assigned before UpdateTranslations, so any read of TranslationName during
            // that call already gets the model's value.
            _model = model;
            this.UpdateTranslations(true);
        }

        public ICommand NewTestCommand
        {
            get
            {
                // A new DelegateCommand is built on every read of this property.
                return new DelegateCommand(
                    () =>
                    {
                        this.Close();
                        _model.NewTest(_model);
                    });
            }
        }

        public ICommand NextTestCommand
        {
            get
            {
                return new DelegateCommand(
                    () =>
                    {
                        this.Close();
                        // EccentricityCompleted must come before MoveNext: with the flag set, the
                        // model's MoveNext override takes the plain base path instead of reopening
                        // this popup.
                        _model.EccentricityCompleted();
                        _model.MoveNext(_model);
                    });
            }
        }

        public override string TranslationName
        {
            get
            {
                if (_model != null)
                {
                    return _model.TranslationName;
                }

                return "Vsc";
            }
        }
    }
}
