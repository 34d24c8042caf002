/*
 * Drives the eccentricity screen of a vehicle scale certificate, holding a list of
 * EccentricityTestViewModel entries numbered by Position. InitializeViewModel marks the As Found
 * or As Left pass as performed and seeds one test when none exist. MoveNext decides, up to three
 * tests, whether to simply advance, add a prefilled As Left test, or ask through
 * EccentricityPopupViewModel, which calls back into NewTest or EccentricityCompleted. Restore
 * rebuilds the test list from the certificate before the base restore runs.
 */
namespace NorreRo.Vsc.ViewModels
{
    using NorreRo.Core.ViewModels;
    using ISFS.WPF.Core;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.VSC.Models;
    using NorreRo.Vsc.ViewModels.Tests;
    using System.Linq;
    using System.Windows.Input;

    public class EccentricityViewModel : VsBaseTestRunViewModel
    {
        /// <summary>
        /// Cap on tests: once CurrentTestPosition reaches 3, MoveNext no longer offers or adds a
        /// new test.
        /// </summary>
        private const int MaxNumberOfTests = 3;
        /// <summary>
        /// Set only by the popup's next-test command; once true, MoveNext always advances without
        /// asking again.
        /// </summary>
        private bool _eccentricityCompleted;

        public EccentricityViewModel(IVsCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            this.Header = new VscCertificateHeaderViewModel(this, screenName);
            this.Footer = new FooterViewModel(this);

            // Focus forwarding is hooked only while the screen is active: Entering subscribes and
            // Leaving unsubscribes, so a left screen stops handling focus changes.
            base.OnEntering += this.Entering;
            base.OnLeaving += this.Leaving;
        }

        public override void InitializeViewModel()
        {
            // Opening this screen marks its pass (As Found or As Left) as performed: a restored
            // screen's own pass, as later screens reset the certificate's current option.
            if ((this.StoredOption ?? this.CurrentCertificate.CurrentOption) == Options.AsFound)
            {
                this.CurrentCertificate.AsFoundPerformed = true;
            }
            else
            {
                this.CurrentCertificate.AsLeftPerformed = true;
            }

            base.InitializeViewModel();

            // Checked after base.InitializeViewModel, so only a still-empty list is seeded with a
            // test at position 1.
            if (GetTests().Count == 0)
            {
                AddTest(new EccentricityTestViewModel(this, 1));
            }
        }

        public override bool ShouldDisplay()
        {
            return base.ShouldDisplay() && this.CurrentCertificate.PerformEccentricity;
        }

        private void Leaving()
        {
            this.OnKeyboardFocusChanged -= this.LocalKeyboardFocusChanged;
        }

        private void Entering()
        {
            this.OnKeyboardFocusChanged += this.LocalKeyboardFocusChanged;
        }

        private void LocalKeyboardFocusChanged(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // Forwards focus changes only when the current test is an eccentricity test; any other
            // current test ignores them.
            if (CurrentTest is EccentricityTestViewModel evm)
            {
                evm.LocalKeyboardFocusChanged(sender, e);
            }
        }

        public void EccentricityCompleted()
        {
            _eccentricityCompleted = true;
        }
 
        internal void NewTest(object obj)
        {
            // Adds a test only if CanMoveNext allows it, but advances either way; calling
            // base.MoveNext rather than this class's override keeps the popup from reopening.
            if (CanMoveNext(obj))
            {
                // Next position is one past the highest existing one: tests at 1 and 2 give 3, and
                // an empty list gives 1.
                int max = GetTests().Count == 0 ? 0 : GetTests().Max(x => x.Position);
                EccentricityTestViewModel tvm = new EccentricityTestViewModel(this, max + 1);

                AddTest(tvm);
            }

            base.MoveNext(obj);
        }

        public override void MoveNext(object obj)
        {
            // Any of these leaves nothing to ask: already finished, read-only, three tests
            // reached, or a later test already exists, e.g. position 1 with two tests just moves
            // on to test 2.
            if (_eccentricityCompleted || !IsEditingEnabled || CurrentTestPosition >= MaxNumberOfTests ||
                GetTests().Count > CurrentTestPosition)
            {
                base.MoveNext(this);
                return;
            }

            if (CurrentCertificate.CurrentOption == Options.AsLeft && CurrentCertificate.Eccentricity.NumberOfTests == CurrentTestPosition)
            {
                // The number of tests has been changed to current test position, no need to display the eccentricity completion popup.
                base.MoveNext(this);
                return;
            }

            if (CurrentCertificate.CurrentOption == Options.AsLeft && CurrentCertificate.Eccentricity.NumberOfTests > CurrentTestPosition)
            {
                // Prepopulated eccentricity from As Found continue with a new test prepopulated.
                NewTest(this);
                return;
            }

            // Multiple eccentricity tests will show a popup to ask the user if new test will be needed
            var eccViewModel = new EccentricityPopupViewModel(this);

            // Reached, for example, on As Found at position 1 with one test and editing enabled.
            ShowPopup(eccViewModel);
        }

        public override void Restore(Options option)
        {
            ClearTests();

            // Each stored test yields one view model. Select runs lazily as foreach pulls items,
            // so the maximum Position is read again after the previous AddTest, and after
            // ClearTests the first test gets position 1.
            foreach (EccentricityTestViewModel tvm in CurrentCertificate.Eccentricity.Tests.Select(t => new { max = GetTests().Count == 0 ? 0 : GetTests().Max(x => x.Position)}).Select(x => new EccentricityTestViewModel(this, x.max + 1)))
            {
                AddTest(tvm);
            }

            // The base restore runs only after the test list has been rebuilt.
            base.Restore(option);
        }
    }

 }
