/*
 * A popup that records whether a test passed. Each of the two result commands sets Result to Pass
 * or Fail and then closes the popup. The cancel command does nothing, so the popup neither closes
 * nor gets a result through cancel.
 */
using System.Windows.Input;
using ISFS.WPF.Core;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.AlroLia.ViewModels
{
    public class MPEErrorPopupViewModel : PopupBaseViewModel
    {
        public MPEErrorPopupViewModel()
            : base(null)
        {
        }

        public IndicationResult Result { get; set; }

        public ICommand TestPassedCommand
        {
            get
            {
                // A new command instance is built on every read of the property.
                return new DelegateCommand(() =>
                {
                    Result = IndicationResult.Pass;
                    Close();
                });
            }
        }

        public ICommand TestNotPassedCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    Result = IndicationResult.Fail;
                    Close();
                });
            }
        }

        public override string TranslationName
        {
            get { return "AlroLia"; }
        }

        public override DelegateCommand CancelCommand
        {
            get { return new DelegateCommand(() => { }); }
        }
    }
}
