using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ISFS.WPF.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.FLV.Common;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.FLV.Specification;

namespace NorreRo.FLV.ViewModels {

    /// <summary>
    /// Base for FLV screens without a test list; records failed screens and offers skip and
    /// decision commands.
    /// </summary>
    public abstract class FLVBaseViewModel : MiraCalBaseViewModel<IFLVCertificate>, IFailingCert, IFLVViewModel {

        public abstract FLVScreen ScreenType { get; }

        /// <summary>
        /// The number format is set in both constructors, so every screen uses "F" whichever is
        /// called.
        /// </summary>
        protected FLVBaseViewModel() {
            NumberFormatBase = "F";
        }

        public ICommand ResetFocusCommand {
            get {
                return _resetFocusCommand;
            }
            set {
                _resetFocusCommand = value;
                RaisePropertyChanged<ICommand>(() => ResetFocusCommand);
            }
        }

        protected void ResetFocus() {
            if (ResetFocusCommand != null) {
                ResetFocusCommand.Execute(null);
            }
        }

        protected FLVBaseViewModel(IFLVCertificate certificate, String screenName) : base(certificate, screenName) {
            NumberFormatBase = "F";
            // Specification changes are checked every time the user moves forward from this
            // screen.
            OnMovingNext += VerifySpecificationChanges;
            TranslationsUpdatedHandler += TranslationsUpdated;
            OnEntering += FLVBaseViewModel_OnEntering;
        }

        /// <summary>
        /// Entering the screen the decision jump started from clears the jump, so the other screens
        /// display again.
        /// </summary>
        private void FLVBaseViewModel_OnEntering() {
            if (CurrentCertificate.DecisionButtonUsed && CurrentCertificate.DecisionOrigin == ScreenType) {
                CurrentCertificate.DecisionButtonUsed = false;
                CurrentCertificate.DecisionOrigin = null;
            }
        }

        protected virtual void TranslationsUpdated(Object sender, EventArgs e) {
            RaisePropertyChanged("Translations");
        }

        public override bool IsEditingEnabled {
            get {
                return true;
            }
            set {
                base.IsEditingEnabled = value;
            }
        }

        /// <summary>
        /// The decision jump is off unless a subclass enables it.
        /// </summary>
        public virtual Boolean CanDecide => false;

        protected Boolean GoingToDecision { get; set; }

        /// <summary>
        /// GoingToDecision is set only for this one MoveNext call, so IsValid and CanMoveNext let
        /// the screen through just during the jump.
        /// </summary>
        public void SaveAndGoToDecision() {
            if (CanDecide) {
                GoingToDecision = true;
                this.MoveNext(null);
                GoingToDecision = false;
            }
        }

        public override Boolean IsValid => base.IsValid || GoingToDecision && CanDecide;

        public override bool CanMoveNext(object obj) {
            if (CanDecide && GoingToDecision) {
                return true;
            }
            return base.CanMoveNext(obj);
        }

        public virtual void FailScreen() { }

        public override void InitializeViewModel() {
            base.InitializeViewModel();
            UpdateTranslations(false);            
        }

        public override Boolean GetUserAcceptance() {
            return true;
        }

        /// <summary>
        /// Skipping needs an initial inspection and a screen in the quick repair list.
        /// </summary>
        public virtual Boolean IsSkippable => CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.Initial && IsSkippableScreenForQuickRepair;

        /// <summary>
        /// A new list is built on every read.
        /// </summary>
        private IEnumerable<FLVScreen> SkippableScreenTypesForQuickRepair => new List<FLVScreen> {
            FLVScreen.FLV275_WeighingTest,
            FLVScreen.FLV292_LiquidCrystalDisplay,
            FLVScreen.FLV273_Prints,
            FLVScreen.FLV278_Resolutions,
            FLVScreen.FLV293_WeighbackMode,
        };

        public Boolean IsSkippableScreenForQuickRepair => SkippableScreenTypesForQuickRepair.Any(t => ScreenType == t);

        public override Boolean ShouldDisplay() {
            // While a decision jump is active, every screen but its origin is hidden.
            if (CurrentCertificate.DecisionButtonUsed && !(CurrentCertificate.DecisionOrigin == ScreenType)) {
                return false;
            }
            // Imported data left untouched needs no re-entry, so the screen is hidden.
            if (CurrentCertificate.ImportedFromOtherCert && !CurrentCertificate.ImportedDataModified) {
                return false;
            }
            return true;
        }

        protected override void Save() {
            base.Save();
            // Removing then re-adding keeps FailedScreens in line with the failures now recorded
            // under this screen name, so a screen that no longer fails drops out.
            CurrentCertificate.FailedScreens.Remove(ScreenType);
            if (CurrentCertificate.Failures.Any(f => f.Screen == ScreenName)) {
                CurrentCertificate.FailedScreens.Add(ScreenType);
            }
        }

        protected IEnumerable<EnumListItem<T>> ListItems<T>(params T[] values) {
            return this.EnumListItems(values);
        }

        protected IEnumerable<EnumListItem<T>> EnumListItems<T>(IEnumerable<T> values) {
            return values.EnumListItems(Translations);
        }

        protected void Retranslate<T>(IEnumerable<EnumListItem<T>> items) {
            items.Retranslate(Translations);
        }

        BaseFooterViewModel IFLVViewModel.Footer => Footer;

        private ICommand _resetFocusCommand;

        private void VerifySpecificationChanges() {
            CurrentCertificate.Specification.VerifyChanges(this);
        }
    }

}
