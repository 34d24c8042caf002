using ISFS.WPF.Core;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels {
    public partial class FooterViewModel : GenericFooterViewModel {

        public FooterViewModel(MiraCalBaseViewModel viewModel) : base(viewModel) {
            // Validity changes on the screen re-query whether the decision and next commands can
            // run.
            ViewModel.IsValidChanged += IsValidChanged;
        }

        public DelegateCommand DecisionCommand {
            get {
                // Commands are created on first use and then reused, so bindings keep one
                // instance.
                return _decisionCommand ??
                       (_decisionCommand =
                           new DelegateCommand(ExecuteSkipToDecision, DecisionCommandEnabled));
            }
        }

        public DelegateCommand SkipCommand {
            get {
                return _skipCommand ??
                       (_skipCommand = new DelegateCommand(SkipTest,
                           SkipEnabled));
            }
        }

        /// <summary>
        /// Moving on this way takes the screen out of the skipped list first.
        /// </summary>
        private void UnskipAndMoveNext(object obj) {
            if (ViewModel is IFLVViewModel flvVm) {
                flvVm.CurrentCertificate.SkippedScreens.Remove(flvVm.ScreenType);
            }
            ViewModel.MoveNext(obj);
        }

        public bool SkipEnabled() {
            // The property change is raised on each enablement check so the bound skip state
            // follows the screen.
            RaisePropertyChanged(() => IsSkippableTest);
            return IsSkippableTest;
        }

        public bool IsSkippableTest => ViewModel is IFLVViewModel flvVm && flvVm.IsSkippable;


        public bool DecisionCommandEnabled() {
            return ViewModel is IFLVViewModel flvVm && flvVm.CanDecide;
        }

        private void IsValidChanged() {
            DecisionCommand.RaiseCanExecuteChanged();
            FLVNextCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The origin is stored before the jump so that only this screen stays visible and entering
        /// it again clears the flags.
        /// </summary>
        protected static void SkipToDecision(IFLVViewModel flvVm) {
            flvVm.CurrentCertificate.DecisionButtonUsed = true;
            flvVm.CurrentCertificate.DecisionOrigin = flvVm.ScreenType;
            flvVm.SaveAndGoToDecision();
        }

        private void ExecuteSkipToDecision() {
            if (ViewModel is IFLVViewModel flvVm) {
                SkipToDecision(flvVm);
            }
        }

        /// <summary>
        /// The skip is recorded before moving on; views that are not FLV screens just move on.
        /// </summary>
        private void SkipTest() {
            if (ViewModel is IFLVViewModel flvVm) {
                flvVm.CurrentCertificate.SkippedScreens.Add(flvVm.ScreenType);
            }
            CertificateNavigation.Current.MoveNext();
        }

        private DelegateCommand _decisionCommand;

        private DelegateCommand _skipCommand;

        private DelegateCommand _nextCommand;
    }

}
