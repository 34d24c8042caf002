/*
 * Runs the dimensioning tests for one certificate screen, as-found or as-left depending on whether
 * AsLeft is among the options given. InitializeViewModel adds test view models in a fixed order:
 * system condition (as-found only), one accuracy test per test model, one performance test, then
 * the clipping zone, with static or dynamic variants picked from the device configuration.
 * Switching tests saves the outgoing test and moves the screen name, translations and header to
 * the incoming one. GetUserAcceptance asks the user to accept any warnings when editing is
 * enabled.
 */
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.Dimensioning.ViewModel.ClippingZone;
using NorreRo.Dimensioning.ViewModel.DimensionalAccuracy.Dynamic;
using NorreRo.Dimensioning.ViewModel.DimensionalAccuracy.Static;
using NorreRo.Dimensioning.ViewModel.DimensionalPerformance.Dynamic;
using NorreRo.Dimensioning.ViewModel.DimensionalPerformance.Static;
using NorreRo.Dimensioning.ViewModel.SystemCondition;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.Dimensioning.ViewModel
{
    public class DimensioningTestContainerViewModel : BaseTestRunViewModel<DimensioningCertificate>
    {
        #region Constructors

        public DimensioningTestContainerViewModel(DimensioningCertificate certificate, string screenName, int screenOrder, IEnumerable<Options> availableOptions) :
            base(certificate, screenName)
        {
            // The options are copied into a new list, so later changes to the caller's sequence do
            // not affect this container.
            AvailableForOptions = new List<Options>(availableOptions);
            // Any list containing AsLeft makes this an as-left container, even if AsFound is also
            // present.
            IsAsLeftTest = (AvailableForOptions.Contains(Options.AsLeft));

            // The header is fixed to AsLeft or AsFound here to match the container mode.
            Header = new DimensioningCertificateHeaderViewModel(this, screenName, false, IsAsLeftTest ? Options.AsLeft : Options.AsFound);

            Footer = new DimensioningGenericCertificateFooterViewModel(this);

            // Save currently set options of previous test before switching to another one.
            OnCurrentTestChanging += (oldTest, newTest) =>
            {
                // oldTest is null on the first selection, when there is nothing to save yet.
                oldTest?.Save();
            };

            // Update current Screen Name when switching from one test to another.
            OnCurrentTestChanged += (currentTest) =>
            {
                // Tests of other types leave the screen name and header unchanged.
                if (!(currentTest is DimensioningBaseTestViewModel test))
                {
                    return;
                }

                ScreenName = test.ScreenName;
                UpdateTranslations(false);

                Header.UpdateScreenName(test.ScreenName);
            };
        }

        #endregion Constructors

        #region Properties

        public bool IsAsLeftTest { get; }

        #endregion Properties

        #region Methods

        public override bool ShouldDisplay()
        {
            // Even an as-left container is hidden unless some as-found test or the system
            // condition report is configured.
            return base.ShouldDisplay() &&
                   (CurrentCertificate.TestConfiguration.PerformAnyAsFoundTest || CurrentCertificate.TestConfiguration.SystemConditionReport);
        }

        public override bool GetUserAcceptance()
        {
            if (!IsEditingEnabled)
            {
                // With editing disabled the screen is accepted without a prompt.
                return true;
            }

            // Only warnings count; other message types never trigger the prompt.
            var warningsCount = Messages.Count(x => x.Type == MessageType.Warning);

            var warningsAccepted = true;

            // The warning count fills the translated template, so 2 warnings put 2 into the text.
            var warningsMessageText = string.Format(Translations["WarningsAcceptance"], warningsCount);

            if (warningsCount > 0)
            {
                // Accepting does nothing; only the reject callback sets warningsAccepted to false,
                // and that decides the returned value.
                ScreenEventManager.RaiseVerifyChange(warningsMessageText,
                    () => { return; },
                    () => { warningsAccepted = false; }, false);
            }

            return warningsAccepted;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // The system condition report is added only for as-found runs.
            if (CurrentCertificate.TestConfiguration.SystemConditionReport && IsAsLeftTest == false)
            {
                AddTest(SystemConditionViewModel.CreateSystemConditionViewModel(this));
            }

            if (CurrentCertificate.TestConfiguration.DimensionalAccuracy)
            {
                // One accuracy test is added for each test model, so an empty list adds none.
                foreach (var testModel in CurrentCertificate.TestProcedures.DimensionalAccuracyTests)
                {
                    if (CurrentCertificate.Device.Configuration.IsStaticDimensioner)
                    {
                        AddTest(StaticDimensionalAccuracyViewModel.CreateStaticDimensionalAccuracyViewModel(this, IsAsLeftTest, testModel));
                    }
                    else
                    {
                        AddTest(DynamicDimensionalAccuracyViewModel.CreateDynamicDimensionalAccuracyViewModel(this, IsAsLeftTest, testModel));
                    }
                }
            }

            if (CurrentCertificate.TestConfiguration.DimensionalPerformance)
            {
                if (CurrentCertificate.Device.Configuration.IsStaticDimensioner)
                {
                    // Performance uses a single test model, not a list.
                    AddTest(StaticDimensionalPerformanceViewModel.CreateStaticDimensionalPerformanceViewModel(this, IsAsLeftTest, CurrentCertificate.TestProcedures.DimensionalPerformanceTest));
                }
                else
                {
                    AddTest(DynamicDimensionalPerformanceViewModel.CreateDynamicDimensionalPerformanceViewModel(this, IsAsLeftTest, CurrentCertificate.TestProcedures.DimensionalPerformanceTest));
                }
            }

            if (CurrentCertificate.TestConfiguration.FieldOfViewClipping)
            {
                // The clipping zone takes the static flag as an argument instead of having
                // separate static and dynamic classes.
                AddTest(ClippingZoneViewModel.InitializeClippingZoneViewModel(this, IsAsLeftTest, CurrentCertificate.TestProcedures.ClippingZoneTest, CurrentCertificate.Device.Configuration.IsStaticDimensioner));
            }
        }

        #endregion Methods
    }
}
