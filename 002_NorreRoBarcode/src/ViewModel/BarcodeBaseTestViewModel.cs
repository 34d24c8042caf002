using System;
using System.Linq;
using System.Windows.Input;
using NorreRo.Barcode.Model;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.Barcode.ViewModel
{
    /// <summary>
    /// Base of a test shown inside a barcode test container; it keeps its own screen name and
    /// is valid only when every field has been verified and no child holds an error.
    /// </summary>
    public abstract class BarcodeBaseTestViewModel : BaseTestViewModel<BarcodeCertificate>
    {
        private bool isFocusValid;
        private ICommand resetFocusCommand;

        protected BarcodeBaseTestViewModel(BaseTestRunViewModel<BarcodeCertificate> baseViewModel, int position, string screenName)
            : base(baseViewModel, position)
        {
            baseViewModel.TranslationsUpdatedHandler += TranslationsUpdated;
            ScreenName = screenName;
        }

        public string ScreenName { get; private set; }

        public bool IsFocusValid
        {
            get { return isFocusValid; }
            set
            {
                isFocusValid = value;
                RaisePropertyChanged(nameof(IsFocusValid));
            }
        }

        public ICommand ResetFocusCommand
        {
            get { return resetFocusCommand; }
            set
            {
                resetFocusCommand = value;
                RaisePropertyChanged(nameof(ResetFocusCommand));
            }
        }

        public override bool IsValid => base.IsValid && IsFocusValid && GetChildMessages().All(x => x.Type != MessageType.Error);

        protected void ResetFocus()
        {
            ResetFocusCommand?.Execute(null);
        }

        protected virtual void TranslationsUpdated(object sender, EventArgs e)
        {
            RaisePropertyChanged("Translations");
        }
    }
}
