/*
 * Base view model for one dimensioning test screen. It combines the inherited validity with a
 * focus-verification flag and the absence of error messages, lets the view reset focus through a
 * settable command, and re-raises translation changes so bound text refreshes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.DIM.Models;
using ISFS.WPF.Core;

namespace NorreRo.Dimensioning.ViewModel
{
    public abstract class DimensioningBaseTestViewModel : BaseTestViewModel<DimensioningCertificate>
    {
        bool isFocusValid;
        ICommand resetFocusCommand;

        public DimensioningBaseTestViewModel(BaseTestRunViewModel<DimensioningCertificate> baseViewModel, int position, string screenName)
            : base(baseViewModel, position)
        {
            // The base view model keeps a reference to this test through the handler, so the test
            // stays reachable while the base lives.
            baseViewModel.TranslationsUpdatedHandler += TranslationsUpdated;
            ScreenName = screenName;
        }

        public bool IsFocusValid
        {
            get
            {
                return isFocusValid;
            }
            set
            {
                isFocusValid = value;
                RaisePropertyChanged("IsFocusValid");
            }
        }

        public override bool IsValid
        {
            get
            {
                // Valid only if the base check passes, focus is verified and no child message is
                // an Error; warnings do not block.
                return base.IsValid && IsFocusValid && GetChildMessages().All(x => x.Type != MessageType.Error);
            }
        }

        public ICommand ResetFocusCommand
        {
            get
            {
                return resetFocusCommand;
            }
            set
            {
                resetFocusCommand = value;
                RaisePropertyChanged("ResetFocusCommand");
            }
        }

        public string ScreenName { get; private set; }

        protected void ResetFocus()
        {
            // No-op until a command has been assigned.
            if (ResetFocusCommand != null)
            {
                ResetFocusCommand.Execute(null);
            }
        }

        protected virtual void TranslationsUpdated(object sender, EventArgs e)
        {
            // Raises a change for Translations so every binding to it re-reads the updated texts.
            RaisePropertyChanged("Translations");
        }
    }
}
