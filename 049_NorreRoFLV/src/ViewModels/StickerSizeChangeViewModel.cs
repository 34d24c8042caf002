/*
 * A confirmation dialog that a StickerPrintingViewModel opens when the sticker size changes. It
 * shares the parent's certificate, screen name and translations. Print is enabled only once
 * IsConfirmed is set; it closes the dialog by clearing the parent's DialogVM and then runs the
 * parent's print command. Cancel also clears DialogVM and passes the opposite of IsBigSticker to
 * the parent's SetStickerSize. The dialog reports no errors or messages of its own.
 */
using System.Collections.Generic;
using System.Windows.Input;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.DataModels;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels
{
    public class StickerSizeChangeViewModel : FLVBaseViewModel
    {
        public StickerSizeChangeViewModel(StickerPrintingViewModel parent, bool isBigSticker) :
            base(parent.CurrentCertificate, parent.ScreenName)
        {
            ParentVM = parent;
            IsBigSticker = isBigSticker;
        }

        /// <summary>
        /// Nothing is stored here: reads and writes go to the parent's translations. With no
        /// parent, the getter returns null and the setter does nothing.
        /// </summary>
        public override TranslationDictionary Translations
        {
            get => ParentVM?.Translations;
            set
            {
                if (ParentVM != null)
                {
                    ParentVM.Translations = value;
                }
            }
        }

        public StickerPrintingViewModel ParentVM { get; }

        public bool IsBigSticker { get; }

        private bool _isConfirmed;

        public bool IsConfirmed
        {
            get => _isConfirmed;
            set
            {
                _isConfirmed = value;
                RaisePropertyChanged(nameof(IsConfirmed));
            }
        }

        private ICommand _cancelCommand;

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(_ => Cancel(), _ => CanCancel()));

        private bool CanCancel()
        {
            // Cancel is available only while the parent still holds a dialog.
            return ParentVM.DialogVM != null;
        }

        private void Cancel()
        {
            ParentVM.DialogVM = null;
            ParentVM.SetStickerSize(!IsBigSticker);
        }

        private ICommand _printCommand;

        public ICommand PrintCommand => _printCommand ?? (_printCommand = new DelegateCommand(_ => Print(), _ => CanPrint()));

        public override FLVScreen ScreenType => FLVScreen.StickergSizeChange;

        private bool CanPrint()
        {
            return IsConfirmed;
        }

        private void Print()
        {
            // Closes the dialog first, then runs the parent's print command with a null parameter.
            ParentVM.DialogVM = null;
            ParentVM.PrintCommand.Execute(null);
        }

        /// <summary>
        /// Left empty because this dialog has no errors or messages to pass up, and
        /// GetChildMessages returns an empty array.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return new Message[]{};
        }
    }
}
