/*
 * Shows the result of a tare simulator check and passes the user's answer back to the parent view
 * model. Success is set once in the constructor and picks the Info text. Yes resets the parent's
 * error-of-indication tests, while No and Next both advance the parent; each of the three then
 * closes the popup.
 */
using ISFS.WPF.Core;
using NorreRo.Core.ViewModels;

namespace NorreRo.FLV.ViewModels.Tests.ErrorOfIndication
{
    public class TareSimulatorPopupViewModel : PopupBaseViewModel
    {
        private readonly TareSimulatorViewModel _parent;

        public TareSimulatorPopupViewModel(TareSimulatorViewModel parent, bool result, string screenName = null)
            : base(screenName)
        {
            _parent = parent;
            Success = result;
            YesCommand = new DelegateCommand(OnYesClicked);
            NoCommand = new DelegateCommand(OnNoClicked);
            NextCommand = new DelegateCommand(OnNextClicked);
        }

        /// <summary>
        /// Each get builds a new command whose handler is empty, so neither the parent nor Close is
        /// called.
        /// </summary>
        public override DelegateCommand CancelCommand
        {
            get { return new DelegateCommand(OnEscapeOrEnterPressed); }
        }

        public override DelegateCommand CloseCommand
        {
            get { return new DelegateCommand(OnEscapeOrEnterPressed); }
        }


        private void OnNextClicked(object obj)
        {
            _parent.MoveNext();
            Close();
        }

        private void OnNoClicked(object obj)
        {
            // Declining the repair advances the parent exactly as Next does.
            _parent.MoveNext();
            Close();
        }

        private void OnYesClicked(object obj)
        {
            _parent.ResetErrorOfIndicationTests();
            Close();
        }

        private void OnEscapeOrEnterPressed(object obj)
        {
        }


        public bool Success { get; }

        public override string TranslationName => "ErrorOfIndication";

        public DelegateCommand YesCommand { get; }
        public DelegateCommand NoCommand { get; }
        public DelegateCommand NextCommand { get; }

        /// <summary>
        /// A false result adds a repair question, which Yes and No answer.
        /// </summary>
        public string Info =>
            Success ? "Tare Simulator Result: Conform" : "Tare Simulator Result: Not Conform.\nDo you want to repair the device and try again?";
    }
}
