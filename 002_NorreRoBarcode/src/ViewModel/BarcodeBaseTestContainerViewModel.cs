using System.Collections.Generic;
using System.Linq;
using NorreRo.Barcode.Model;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Barcode.ViewModel
{
    /// <summary>
    /// Hosts the barcode tests of one screen; the screen takes the name of the test shown, and a
    /// test is saved before another is shown.
    /// </summary>
    public abstract class BarcodeBaseTestContainerViewModel : BaseTestRunViewModel<BarcodeCertificate>
    {
        protected BarcodeBaseTestContainerViewModel(BarcodeCertificate certificate, string screenName, int screenOrder,
                                                    IEnumerable<Options> availableOptions)
            : base(certificate, screenName)
        {
            AvailableForOptions = new List<Options>(availableOptions);

            Header = new BarcodeCertificateHeaderViewModel(this, screenName);
            Footer = new BarcodeGenericCertificateFooterViewModel(this);

            OnCurrentTestChanging += (oldTest, newTest) => oldTest?.Save();
            OnCurrentTestChanged += currentTest =>
            {
                if (!(currentTest is BarcodeBaseTestViewModel test))
                    return;

                ScreenName = test.ScreenName;
                UpdateTranslations(false);
                Header.UpdateScreenName(test.ScreenName);
            };
        }

        /// <summary>
        /// Read-only runs need no confirmation; otherwise warnings must be accepted by the user.
        /// </summary>
        public override bool GetUserAcceptance()
        {
            if (!IsEditingEnabled)
                return true;

            var warningsCount = Messages.Count(x => x.Type == MessageType.Warning);
            var warningsAccepted = true;
            if (warningsCount > 0)
                ScreenEventManager.RaiseVerifyChange(string.Format(Translations["WarningsAcceptance"], warningsCount),
                    () => { }, () => warningsAccepted = false, false);

            return warningsAccepted;
        }
    }
}
