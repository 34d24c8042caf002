/*
 * Runs the eccentricity screen of a certificate, using vehicle or non-vehicle test view models to
 * match the device. Initialization marks the as-found or as-left pass as performed and adds a
 * first test when none exist. Restore rebuilds one view model per stored eccentricity test. Focus
 * changes reach the current test only between Entering and Leaving. For vehicle devices, MoveNext
 * chooses between moving on, adding another test (up to three), or showing a popup.
 */
using NorreRo.CLV.Models;
using NorreRo.CLV.ViewModels.Tests;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PRIRONOR.Certificates.Common.Models;
using System.Windows;

namespace NorreRo.CLV.ViewModels
{
    public class EccentricityViewModel : CLVBaseTestRunViewModel
    {
        public EccentricityViewModel(ICLVCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new CLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
            OnEntering += Entering;
            OnLeaving += Leaving;
        }

        /// <summary>
        /// Set by EccentricityCompleted; once true, MoveNext for a vehicle device moves on without
        /// adding a test or showing the popup.
        /// </summary>
        private bool _eccentricityCompleted;

        public List<int> EccentricityScreenIds { get; set; }

        public override void InitializeViewModel()
        {
            // A non-vehicle device (no test selection screen) with no option chosen defaults to
            // OptionA before the screen takes its option, so it is logged and resumed as found.
            if (!CurrentCertificate.Device.IsVehicleDevice && CurrentCertificate.CurrentOption == Options.None)
            {
                CurrentCertificate.CurrentOption = Options.AsFound;
            }
            if (CurrentCertificate.CurrentOption == Options.AsFound)
            {
                CurrentCertificate.AsFoundPerformed = true;
            }
            else
            {
                CurrentCertificate.AsLeftPerformed = true;
            }
            base.InitializeViewModel();
            // Only when no tests exist after base initialization is a first test added at position
            // 1, of the type matching the device.
            if (GetTests().Count == 0 && CurrentCertificate.Device.IsVehicleDevice)
            {
                AddTest(new EccentricityTestViewModel(this, 1));
            }
            else if (GetTests().Count == 0 && !CurrentCertificate.Device.IsVehicleDevice)
            {
                AddTest(new EccentricityNonVehicleViewModel(this, 1));
            }
        }

        public override void FailScreen()
        {
            (CurrentTest as IFailingCert).FailScreen();
        }

        public override bool ShouldDisplay()
        {
            // Records this screen's id once in the certificate's eccentricity list as a side
            // effect of the check, so the id is added even when the result is false.
            if (CurrentCertificate.Eccentricity != null && !CurrentCertificate.Eccentricity.EccentricityScreenIds.Contains(ScreenId))
            {
                CurrentCertificate.Eccentricity.EccentricityScreenIds.Add(ScreenId);
            }

            return base.ShouldDisplay() && CurrentCertificate.PerformEccentricity && !CurrentCertificate.IsCertificateFailed;
        }

        private void Leaving()
        {
            // Unsubscribing here pairs with Entering, so focus changes are forwarded only while
            // this screen is active and the handler is never attached twice on re-entry.
            OnKeyboardFocusChanged -= LocalKeyboardFocusChanged;
        }


        private void Entering()
        {
            OnKeyboardFocusChanged += LocalKeyboardFocusChanged;
        }

        private void LocalKeyboardFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
        {
            // A vehicle test is tried first, then a non-vehicle one; any other current test type
            // ignores the event.
            EccentricityTestViewModel test = (CurrentTest as EccentricityTestViewModel);
            if (test != null)
            {
                test.LocalKeyboardFocusChanged(sender, e);
            }
            else if (CurrentTest is EccentricityNonVehicleViewModel)
            {
                ((EccentricityNonVehicleViewModel)CurrentTest).LocalKeyboardFocusChanged(sender, e);
            }
        }


        public void EccentricityCompleted()
        {
            _eccentricityCompleted = true;
        }

        /// <summary>
        /// Once CurrentTestPosition reaches this cap, MoveNext neither adds a test nor shows the
        /// popup.
        /// </summary>
        private const int MaxNumberOfTests = 3;

        internal void NewTest(object obj)
        {
            if (CanMoveNext(obj))
            {
                // The new position is one past the highest existing one, e.g. positions 1 and 2
                // give 3, and no tests give 1.
                var max = (GetTests().Count == 0) ? 0 : GetTests().Max(x => x.Position);
                var newTest = new EccentricityTestViewModel(this, max + 1);
                // True when moving from a position before the end of the stored tests, e.g.
                // position 1 with 2 stored tests.
                newTest.NotAllowTestLoadChange = CurrentTestPosition < CurrentCertificate.Eccentricity.Tests.Count;
                AddTest(newTest);
            }
            
            // Runs whether or not a test was added, so a new test is reached by the same move.
            base.MoveNext(obj);
        }

        public override void Restore(Options option)
        {
            ClearTests();
            if (CurrentCertificate.Device.IsVehicleDevice)
            {
                // Select is deferred, so each position is computed after the previous AddTest and
                // is one past the highest position present at that moment.
                foreach (var test in CurrentCertificate.Eccentricity.Tests.Select(t => (GetTests().Count == 0) ? 0 : GetTests().Max(x => x.Position)).Select(max => new EccentricityTestViewModel(this, max + 1)))
                {
                    AddTest(test);
                }
            }
            else
            {
                foreach (var test in CurrentCertificate.Eccentricity.Tests.Select(t => (GetTests().Count == 0) ? 0 : GetTests().Max(x => x.Position)).Select(max => new EccentricityNonVehicleViewModel(this, max + 1)))
                {
                    AddTest(test);
                }
            }
            
            // Base restore runs only after the test list has been rebuilt.
            base.Restore(option);
        }

        public override void MoveNext(object obj)
        {
            if (CurrentCertificate.Device.IsVehicleDevice)
            {
                var currentTest = CurrentTest as EccentricityTestViewModel;
                
                if (currentTest != null)
                {
                    // A failed reading or range result moves straight on with the caller's
                    // argument, with no new test or popup.
                    if (currentTest.ReadingsFail || currentTest.RangeOfResultsResult == IndicationResult.Fail)
                    {
                        base.MoveNext(obj);
                        return;
                    }
                }

                // don't display the popup if the eccentricity is completed, editing is disabled, the test cap has been hit
                // or the next test already exists
                if (_eccentricityCompleted || !base.IsEditingEnabled || CurrentTestPosition >= MaxNumberOfTests || GetTests().Count > CurrentTestPosition)
                {
                    // do nothing...let the screen move to the next screen
                    base.MoveNext(this);
                    return;
                }

                // we're A/F with repeatable tests
                if ((CurrentCertificate.CurrentOption == Options.AsFound &&
                     CurrentCertificate.Eccentricity.NumberOfTests > CurrentTestPosition))
                {
                    // go ahead and add another test
                    NewTest(this);
                    // NewTest already moves forward, so returning avoids a second move; e.g.
                    // as-found, NumberOfTests 3, one test at position 1 adds test 2.
                    return;
                }
                else if ((CurrentCertificate.CurrentOption == Options.AsFound || CurrentCertificate.CurrentOption == Options.None)
                        && CurrentCertificate.Eccentricity.Tests.All(x => x.Passed))
                {
                    // don't show the popup if the tests all pass
                    base.MoveNext(this);
                    return;
                }

                // otherwise show the popup
                ShowPopup(new EccentricityPopupViewModel(this));
            }
            else
            {
                // Non-vehicle devices move straight on without the test cap or popup logic.
                base.MoveNext(obj);
            }
        }
    }
}
