/*
 * Holds a lazily created singleton flag that, once switched off, turns itself back on after half a
 * second, and a view model for the repeatability step of a certificate test run. On initialization
 * the view model marks the as-found or as-left pass as performed and builds a single repeatability
 * test from the certificate's test points. When the screen is left, it copies that test's points
 * back to the certificate if they differ.
 */
using NorreRo.Core.ViewModels;
using NorreRo.AlroLia.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.ALROLIA.Models;

namespace NorreRo.AlroLia.ViewModels
{
    public class PopupDispatcher
    {
        private static PopupDispatcher _instance;
        private bool _displayPopup;
        // Held so the timer is not collected before it turns the popups back on.
        private System.Threading.Timer _timer;

        private PopupDispatcher()
        {
            _displayPopup = true;
        }

        public static PopupDispatcher Instance
        {
            get
            {
                return _instance ?? (_instance = new PopupDispatcher());
            }
        }

        public bool DisplayPopup
        {
            get { return _displayPopup; }
            set
            {
                _displayPopup = value;

                // Setting false starts a one-shot timer (500 ms due time, infinite period) that
                // restores true; each new false replaces the previous timer.
                if (!_displayPopup)
                {
                    //Start Timer
                    _timer = new System.Threading.Timer((o) =>
                    {
                        // Runs on a timer thread and writes the field directly, so the setter is
                        // not re-entered.
                        _displayPopup = true;
                    }, null, 500, System.Threading.Timeout.Infinite);
                }
            }
        }

    }

    public class RepeatabilityViewModel : AlroLiaBaseTestRunViewModel
    {
        public RepeatabilityViewModel(IOVscCertificate certificate, string screenName) : base(certificate, screenName)
        {
            this.Header = new OVsCertificateHeaderViewModel(this, screenName);
            this.Footer = new FooterViewModel(this);

            this.OnLeaving += Leaving;
        }

        private void Leaving()
        {
            var test = CurrentTest as RepeatabilityTestViewModel;

            // Writes back only when the test's points value differs from the certificate's.
            if (test != null && test.TestPoints != CurrentCertificate.Repeatability.TestPoints)
            {
                this.CurrentCertificate.Repeatability.TestPoints = test.TestPoints;
            }
        }

        public override void InitializeViewModel()
        {
            // Any option other than AsFound is treated as the as-left pass.
            if (CurrentCertificate.CurrentOption == Options.AsFound)
            {
                CurrentCertificate.AsFoundPerformed = true;
            }
            else
            {
                CurrentCertificate.AsLeftPerformed = true;
            }
            
            
            base.InitializeViewModel();
        
            // Cleared first so repeated initialization does not stack tests on top of earlier
            // ones.
            ClearTests();

            AddTest(new RepeatabilityTestViewModel(this, 1, this.CurrentCertificate.Repeatability.TestPoints));
        }

        public override bool ShouldDisplay()
        {
            // Skipping to service recommendations hides this screen even when repeatability is
            // requested.
            return base.ShouldDisplay() && CurrentCertificate.PerformRepeatability && CurrentCertificate.SkipToServiceRecommendations == false;
        }

    }
}
