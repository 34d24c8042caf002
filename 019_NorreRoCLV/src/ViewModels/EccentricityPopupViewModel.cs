/*
 * Popup for an eccentricity test that either starts a new test or moves on, each command closing
 * the popup first and then acting on the EccentricityViewModel passed in. Translations are loaded
 * once in the constructor after that model is stored.
 */
using System.Windows.Input;
using ISFS.WPF.Core;
using NorreRo.Core.ViewModels;

namespace NorreRo.CLV.ViewModels
{
    public class EccentricityPopupViewModel : PopupBaseViewModel
    {
        private readonly EccentricityViewModel _model;

        public EccentricityPopupViewModel(EccentricityViewModel model) : base(model.GetScreenName())
        {
            _model = model;
            // Runs after _model is assigned, so TranslationName already returns the model's name
            // rather than the "CLV" fallback.
            UpdateTranslations( true );
        }

        public ICommand NewTestCommand
        {
            get
            {
                // A new command object is created on each read of the property.
                return new DelegateCommand( () =>
                {
                    Close();
                    _model.NewTest( _model );
                } );
            }
        }

        public ICommand NextTestCommand
        {
            get
            {
                return new DelegateCommand( () =>
                {
                    Close();
                    // Marks the test completed before navigating to the next screen.
                    _model.EccentricityCompleted();
                    _model.MoveNext( _model );
                } );
            }
        }

        public override string TranslationName
        {
            get
            {
                if ( _model != null )
                {
                    return _model.TranslationName;
                }
                return "CLV";
            }
        }
    }
}
