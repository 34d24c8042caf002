namespace NorreRo.FLV.ViewModels {
    using System;

    using Core.ViewModels;

    using Core.Common;

    using PRIRONOR.Certificates.FLV.Models;

    using ISFS.WPF.Core;

    /// <summary>
    /// Base for FLV screens that run their tests one at a time; the footer's skip and decision
    /// commands reach it through IFLVViewModel.
    /// </summary>
    public abstract class FLVBaseTestRunViewModel : BaseTestRunViewModel<IFLVCertificate>, IFailingCert, IFLVViewModel {

        public abstract FLVScreen ScreenType { get; }

        protected FLVBaseTestRunViewModel(IFLVCertificate certificate, String screenName) : base(certificate, screenName) {
            OnEntering += FLVBaseTestRunViewModel_OnEntering;
        }

        /// <summary>
        /// Entering the screen the decision jump started from clears the jump, so the other screens
        /// display again.
        /// </summary>
        private void FLVBaseTestRunViewModel_OnEntering() {
            if (CurrentCertificate.DecisionButtonUsed && CurrentCertificate.DecisionOrigin == ScreenType) {
                CurrentCertificate.DecisionButtonUsed = false;
                CurrentCertificate.DecisionOrigin = null;
            }
        }

        public virtual bool IsSkippable => CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.Initial;

        public override bool IsEditingEnabled {
            get {
                return true;
            }
            set {
                base.IsEditingEnabled = value;
            }
        }

        public virtual void FailScreen() { }

        public override bool GetUserAcceptance() {
            return true;
        }

        /// <summary>
        /// Jumping to the decision step is only offered while the current test is an FLV test that
        /// reports itself failed.
        /// </summary>
        public virtual bool CanDecide => CurrentTest is FLVBaseTestViewModel testVm && testVm.IsFailed;

        public override bool IsValid => CanDecide && GoingToDecision || base.IsValid;

        protected Boolean GoingToDecision { get; set; }

        /// <summary>
        /// GoingToDecision is set only for this one MoveNext call, so IsValid and CanMoveNext let a
        /// failed screen through just during the jump.
        /// </summary>
        public virtual void SaveAndGoToDecision() {
            if (CanDecide) {
                GoingToDecision = true;
                MoveNext(null);
                GoingToDecision = false;
            }
        }

        public override void MoveNext(Object obj) {
            // The screen is left either for a decision jump or when the last test is current;
            // otherwise the next test in the list is shown.
            if (CanDecide && GoingToDecision || CurrentTestIndex >= Tests.Count - 1) {
                ActualMoveNext(obj);
            } else {
                if (!GetUserAcceptance()) {
                    return;
                }
                CurrentTest = Tests[++CurrentTestIndex];
            }
        }

        public override bool CanMoveNext(Object obj) {
            return CanDecide && GoingToDecision || base.CanMoveNext(obj);
        }

        protected override void Save() {
            if (IsEditingEnabled) {
                base.Save();
            }
        }

        public override bool ShouldDisplay() {
            // While a decision jump is active, every screen but its origin is hidden.
            if(CurrentCertificate.DecisionButtonUsed && !(CurrentCertificate.DecisionOrigin == ScreenType)) {
                return false;
            }
            // Imported data left untouched needs no re-entry, so the screen is hidden.
            if(CurrentCertificate.ImportedFromOtherCert && !CurrentCertificate.ImportedDataModified) {
                return false;
            }
            return true;
        }

        BaseFooterViewModel IFLVViewModel.Footer => Footer;
    }

}
