/*
 * Decides whether a strain-load test screen appears, and supplies that screen's single test. Each
 * screen asked to display records its ScreenId in the certificate's StrainLoadScreenIds list the
 * first time, so list order tells which screen was met first and which second. ShouldDisplay then
 * uses the current As Found/As Left option, the skip flags and that position to hide or show this
 * screen. InitializeViewModel rebuilds the test list each time it runs.
 */
using NorreRo.CLV.Models;
using NorreRo.CLV.ViewModels.Tests;
using NorreRo.Core.Extensions;
using System.Linq;
using NorreRo.Core.ViewModels;

namespace NorreRo.CLV.ViewModels
{
    public class StrainLoadViewModel : CLVBaseTestRunViewModel
    {
        public StrainLoadViewModel(ICLVCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new CLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Clearing first keeps a repeated initialization from leaving an earlier test beside
            // the new one.
            ClearTests();
            // One test, numbered 1, is built over the certificate's strain-load test points.
            AddTest(new StrainLoadTestViewModel(this, 1, CurrentCertificate.StrainLoad.TestPoints));
        }

        /// <summary>
        /// Failing is passed on to the current test through IFailingCert.
        /// </summary>
        public override void FailScreen()
        {
            (CurrentTest as IFailingCert).FailScreen();
        }


        public override bool ShouldDisplay()
        {
            // Any of these conditions hides the screen before it records its id.
            if (!CurrentCertificate.PerformStrainLoad || CurrentCertificate.IsCertificateFailed ||
                !CurrentCertificate.Device.IsVehicleDevice || CurrentCertificate.SkipTestSelection)
                return false;

            // A screen id is added only once, so a screen seen again keeps its first position in
            // the list.
            if (CurrentCertificate.StrainLoad != null &&
                !CurrentCertificate.StrainLoad.StrainLoadScreenIds.Contains(ScreenId))
                CurrentCertificate.StrainLoad.StrainLoadScreenIds.Add(ScreenId);


            // With As Found skipped, an As Found pass hides the screen. In the combined pass, the
            // first registered screen is the one hidden.
            if (CurrentCertificate.SkipAsFoundStrainLoad)
            {
                if (CurrentCertificate.CurrentOption == PRIRONOR.Certificates.Common.Models.Options.AsFound ||
                    (CurrentCertificate.CurrentOption == (PRIRONOR.Certificates.Common.Models.Options.AsFound | PRIRONOR.Certificates.Common.Models.Options.AsLeft) &&
                     CurrentCertificate.StrainLoad.StrainLoadScreenIds.First() == ScreenId))
                    return false;
            }

            if (CurrentCertificate.SkipAsLeftStrainLoad)
            {
                if (CurrentCertificate.CurrentOption == (PRIRONOR.Certificates.Common.Models.Options.AsFound | PRIRONOR.Certificates.Common.Models.Options.AsLeft) ||
                    CurrentCertificate.CurrentOption == PRIRONOR.Certificates.Common.Models.Options.AsLeft)
                {
                    // With As Left skipped and some option already performed, only the first
                    // registered screen can still show.
                    if (CurrentCertificate.OptionsPerformed != PRIRONOR.Certificates.Common.Models.UniqueOption.None &&
                        CurrentCertificate.StrainLoad.StrainLoadScreenIds.First() != ScreenId)
                        return false;
                }
            }


            //if this is the second time through in adjustment mode and as found is not skipped
            if (CurrentCertificate.CurrentOption == (PRIRONOR.Certificates.Common.Models.Options.AsFound | PRIRONOR.Certificates.Common.Models.Options.AsLeft) &&
                CurrentCertificate.StrainLoad.StrainLoadScreenIds.Count > 1 && !CurrentCertificate.SkipAsFoundStrainLoad)
                return base.ShouldDisplay() && CurrentCertificate.StrainLoad.StrainLoadScreenIds.Contains(ScreenId);

            else if (CurrentCertificate.CurrentOption == PRIRONOR.Certificates.Common.Models.Options.AsFound ||
                     CurrentCertificate.CurrentOption == PRIRONOR.Certificates.Common.Models.Options.AsLeft)
            {

                // When As Found is skipped, only the second registered screen shows. With fewer
                // than two registered, none does.
                if (base.ShouldDisplay() && CurrentCertificate.SkipAsFoundStrainLoad)
                    return CurrentCertificate.StrainLoad.StrainLoadScreenIds.Count > 1 &&
                           CurrentCertificate.StrainLoad.StrainLoadScreenIds[1] == ScreenId;


                return CurrentCertificate.StrainLoad.StrainLoadScreenIds.Contains(ScreenId);
            }

            else return base.ShouldDisplay();
        }
    }
}
