/*
 * Runs the error-of-indication screen as one test per device range, or a single test for a
 * single-range device. The tests are built during InitializeViewModel. The constructor subscribes
 * to the entering and current-test events, and Dispose unsubscribes from them and disposes the
 * header and the tests. The reset paths (forcing the Scheet method, or a quickly-method failure
 * confirmed from MoveNext) go through ResetTests, which first steps back to the first test.
 * Navigation and the decision button depend on the current test's pass, fail and quickly-method
 * state.
 */
namespace NorreRo.FLV.ViewModels {
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.FLV.Models;
    using NorreRo.Core.Common;
    using NorreRo.Core.ViewModels;
    using System;
    using System.Linq;
    using NorreRo.FLV.ViewModels.Tests;
    
    public class ErrorOfIndicationViewModel : FLVBaseTestRunViewModel {
        /// <summary>
        /// The header's minor title is kept in step with the current test by TestChanged.
        /// </summary>
        public ErrorOfIndicationViewModel(IFLVCertificate certificate, string screenName) : base(certificate, screenName) {
            this.Header = new FLVCertificateHeaderViewModel(this, screenName);
            this.Footer = new FooterViewModel(this);
            this.OnEntering += this.Entering;
            this.OnCurrentTestChanged += this.TestChanged;
        }

        /// <summary>
        /// Passes the screen's entering event on to each test, including tests that are not
        /// current.
        /// </summary>
        public void Entering() {
            foreach (var test in this.GetTests().Cast<ErrorOfIndicationTestViewModel>()) {
                test.OnEntering();
            }
        }

        /// <summary>
        /// Resets values but keeps the quickly method, then preselects Scheet in both method lists
        /// of the first test. If no option has that value, the selection becomes null.
        /// </summary>
        public void ForceScheetMethod() {
            this.ResetTests(false);
            var firstTest = this.GetTests().Cast<ErrorOfIndicationTestViewModel>().FirstOrDefault(t => t.IsFirstTest);
            if (firstTest != null) {
                firstTest.ForceSelectedMethod = true;
                firstTest.Method = firstTest.MethodOptions.FirstOrDefault(method => method.Value == FlvTestMethod.Scheet);
                firstTest.MethodAoz = firstTest.MethodAozOptions.FirstOrDefault(method => method.Value == FlvTestMethod.Scheet);
            }
        }

        /// <summary>
        /// Steps back with MovePrevious until the first test is current. All tests are then reset,
        /// so the run restarts from range 1.
        /// </summary>
        public void ResetTests(bool includeQuicklyMethod) {
            while (this.CurrentTest.Position != 1) this.MovePrevious(this);
            foreach (var test in this.GetTests().Cast<ErrorOfIndicationTestViewModel>()) {
                test.ResetValues(true, includeQuicklyMethod);
            }
        }

        public void OnQuicklyMethodFailure() {
            this.ResetTests(false);
        }

        /// <summary>
        /// Has an effect only while the first of several tests is current. For example, with three
        /// ranges, choosing a method on range 1 copies it to ranges 2 and 3.
        /// </summary>
        internal void SetMethodsInNextTests(EnumListItem<FlvTestMethod> method, EnumListItem<FlvTestMethod> methodAoz) {
            if (!this.HasMultipleTests || this.CurrentTestPosition != 1) return;
            this.Tests.Where(t => t.Position > 1).Cast<ErrorOfIndicationTestViewModel>().ForEach(t => {
                t.Method = method;
                t.MethodAoz = methodAoz;
            });
        }

        /// <summary>
        /// A single-range device has no range label, so the minor title is hidden. For multi-range
        /// devices the title shows the translated "Range" word and the test position, for example
        /// "Range 2".
        /// </summary>
        private void TestChanged(BaseTestViewModel<IFLVCertificate> currentTest) {
            if (this.Header is FLVCertificateHeaderViewModel vm) {
                if (currentTest is ErrorOfIndicationTestViewModel test) {
                    if (this.CurrentCertificate.Device.InstrumentType == RangeType.SingleRange) {
                        vm.IsMinorTitleVisible = false;
                        vm.Title = string.Empty;
                    } else {
                        vm.IsMinorTitleVisible = true;
                        vm.MinorTitle = $"{this.Translations["Range"]} {test.Position}";
                    }
                }
            }
        }

        public override FLVScreen ScreenType {
            get {
                return FLVScreen.ErrorOfindication;
            }
        }

        public override void InitializeViewModel() {
            base.InitializeViewModel();
            // A fresh or quick-repair certificate starts an empty run; otherwise tests and run
            // data imported from the other certificate are kept. A restored screen (a resumed
            // certificate's) keeps the run it stored.
            if (!CurrentCertificate.ImportedFromOtherCert || CurrentCertificate.ImportedFromQuickRepair) {
                this.ClearTests();
                if (!IsCompleted) {
                    this.CurrentCertificate.ErrorOfIndication = new PRIRONOR.Certificates.FLV.Models.ErrorOfIndicationRun();
                }
            }
            // Range numbers start at 1 and go up to Ranges.Count. Each range number becomes a
            // test's position.
            if (this.CurrentCertificate.Device.InstrumentType == RangeType.MultiRange) {
                for (int i = 1; i <= this.CurrentCertificate.Device.Ranges.Count; i++) {
                    this.AddTest(new ErrorOfIndicationTestViewModel(this, i));
                }
            }
            else {
                this.AddTest(new ErrorOfIndicationTestViewModel(this, 1));
            }
        }
        

        /// <summary>
        /// When the current test is not an error-of-indication test, the decision is always
        /// allowed. Otherwise it is offered only for a failure that did not come from the quickly
        /// method, because that case is handled by the reset in MoveNext.
        /// </summary>
        public override bool CanDecide{
            get {
                if (!(this.CurrentTest is ErrorOfIndicationTestViewModel currentTest)) return true;
                return currentTest.IsFailed && !currentTest.QuicklyMethodFailed;
            }
        }

        /// <summary>
        /// The failure is passed to the current test, which does the screen-level failing.
        /// </summary>
        public override void FailScreen() {
            (this.CurrentTest as IFailingCert).FailScreen();
        }
        
        public override bool CanMoveNext(object obj) {
            if (!(this.CurrentTest is ErrorOfIndicationTestViewModel currentTest)) return true;
            // Moving on is allowed after a decision, after a valid, focused pass (its rows' own
            // rules met: the tare simulator's, the substitution points'), or after an outright failure.
            return this.CurrentCertificate.DecisionButtonUsed ||
                   (currentTest.IsFocusValid && currentTest.Passed && currentTest.Children.All(x => x.IsValid)) || currentTest.Failed;
        }

        /// <summary>
        /// A quickly-method failure blocks moving on unless a decision was used. Tests are reset
        /// only if the confirm callback has already set the flag when RaiseConfirmChange returns,
        /// because the flag is read right after that call.
        /// </summary>
        public override void MoveNext(object obj) {
            if (this.CurrentTest is ErrorOfIndicationTestViewModel test && !this.CurrentCertificate.DecisionButtonUsed && test.QuicklyMethodFailed) {
                bool resetWithoutQuickly = false;
                ScreenEventManager.RaiseConfirmChange(
                    this.Translations["QuicklyMethodFails"],
                    () => {
                        resetWithoutQuickly = true;
                    },
                    null,
                    false);

                if (resetWithoutQuickly)
                    OnQuicklyMethodFailure();
            } else {
                base.MoveNext(obj);
            }
        }

        /// <summary>
        /// Hidden for a calibration certificate imported from a verification. Every other case
        /// falls back to the base rule.
        /// </summary>
        public override bool ShouldDisplay() {
            if (CurrentCertificate.ImportedFromOtherCert && CurrentCertificate.InspectionData?.InspectionType == TypeOfInspection.Calibration
                && CurrentCertificate.InspectionData?.ImportedInspectionType == TypeOfInspection.Verification) {
                return false;
            }
            return base.ShouldDisplay();
        }

        /// <summary>
        /// Unhooks the two handlers added in the constructor so the events no longer hold
        /// references to this instance.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (isDisposing)
            {
                (this.Header as IDisposable)?.Dispose();
                this.OnEntering -= this.Entering;
                this.OnCurrentTestChanged -= this.TestChanged;
                foreach (var test in this.Tests)
                {
                    test.Dispose();
                }

            }
        }
    }
}
