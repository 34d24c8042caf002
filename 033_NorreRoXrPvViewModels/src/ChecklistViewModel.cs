/*
 * WPF view model for a checklist screen. The constructor gives it the certificate header and a
 * generic footer. Initialization adds a single checklist test, which has this screen registered as
 * its validity listener.
 */
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;
using NorreRo.Core.ViewModels;
using NorreRo.XrPv.ViewModels.Tests;

namespace NorreRo.XrPv.ViewModels
{
    public class ChecklistViewModel : XrPvBaseTestRunViewModel
    {
        public ChecklistViewModel(IXrPvCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new XrPvCertificateHeaderViewModel(this, screenName);
            Footer = new XrPvGenericFooterViewModel(this);
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            var checkList = new ChecklistTestViewModel(this, 0);
            // The listener is registered before AddTest, so the screen is subscribed to the test's
            // validity from the moment the test joins the run.
            checkList.AddIsValidListener(this);
            AddTest(checkList);
        }
    }
}
