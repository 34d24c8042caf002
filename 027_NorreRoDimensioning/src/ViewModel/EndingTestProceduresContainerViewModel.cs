/*
 * Sets up the screen that runs the closing test procedures of a dimensioning certificate. The
 * constructor wires the header and footer and hooks test switching so that the outgoing test is
 * saved and the header follows the incoming one. InitializeViewModel adds the additional-procedure
 * and service-recommendation tests according to the certificate's configuration. ShouldDisplay
 * shows the screen only when ending tests are configured.
 */
using System;
using System.Linq;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.Dimensioning.ViewModel.AdditionalTestingProcedure;
using NorreRo.Dimensioning.ViewModel.ServiceRecommendations;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;

namespace NorreRo.Dimensioning.ViewModel
{
    public class EndingTestProceduresContainerViewModel : BaseTestRunViewModel<DimensioningCertificate>
    {
        public EndingTestProceduresContainerViewModel(DimensioningCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new DimensioningCertificateHeaderViewModel(this, screenName, false, CurrentCertificate.CurrentOption);
            Footer = new DimensioningGenericCertificateFooterViewModel(this);

            // Saving before the switch keeps edits made in the outgoing test; the null check
            // covers the first selection, when there is no previous test.
            OnCurrentTestChanging += (oldTest, newTest) =>
            {
                oldTest?.Save();
            };

            // The header's option is refreshed on every change, but the screen name and
            // translations change only for tests of the dimensioning base type; any other test
            // keeps the previous name.
            OnCurrentTestChanged += (currentTest) =>
            {
                (Header as DimensioningCertificateHeaderViewModel)?.UpdateCurrentlyPerformedOption(CurrentCertificate.CurrentOption);
                if (!(currentTest is DimensioningBaseTestViewModel temp)) return;
                ScreenName = temp.ScreenName;
                UpdateTranslations(false);
                Header.UpdateScreenName(temp.ScreenName);
            };
        }      

        /// <summary>
        /// Returns true when editing is off or no warnings exist; with warnings it asks the user and
        /// returns false only if they decline.
        /// </summary>
        public override bool GetUserAcceptance()
        {
            if (!IsEditingEnabled) return true;
            // The count is placed into the translated warning text, so with 3 warnings the user
            // sees that number in the prompt.
            var numWarnings = Messages.Count(x => x.Type == MessageType.Warning);
            var warningsAccepted = true;
            var warningMessage = string.Format(Translations["WarningsAcceptance"], numWarnings);


            // The accept callback is empty, so the flag stays true; only the decline callback
            // clears the captured flag that is returned.
            if (numWarnings > 0)
                ScreenEventManager.RaiseVerifyChange(warningMessage,
                        () =>
                        {
                        },
                        () =>
                        {
                            warningsAccepted = false;
                        }, false);

            return warningsAccepted;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Each test is added only when its configuration flag is set, additional procedures
            // before service recommendations.
            if (CurrentCertificate.TestConfiguration.AdditionalTestingProcedures)
            {
                AddTest(AdditionalTestingProcedureBaseViewModel.InitializeAdditionalProcedure(this, CurrentCertificate.TestProcedures.AdditionalTestingProcedure));
            }
            if (CurrentCertificate.TestConfiguration.ServiceRecommendations)
            {
                AddTest(ServiceRecommendationsViewModel.InitializeServiceRecommendationsViewModel(this, CurrentCertificate.TestProcedures.ServiceRecommendations));
            }
        }

        public override bool ShouldDisplay()
        {
            // Both the base checks and the ending-test flag must hold for the screen to show.
            return base.ShouldDisplay() && CurrentCertificate.TestConfiguration.PerformEndingTest;
        }
    }
}
