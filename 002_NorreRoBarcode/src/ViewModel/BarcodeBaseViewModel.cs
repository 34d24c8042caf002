using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Barcode.Model;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.Barcode.ViewModel
{
    /// <summary>
    /// Base of the barcode screens: translations under the screen's name, no parent to report to,
    /// and warnings confirmed by the user before moving on.
    /// </summary>
    public abstract class BarcodeBaseViewModel : MiraCalBaseViewModel<BarcodeCertificate>
    {
        /// <summary>
        /// Whether the last change check found the screen's configuration changed; unknown (null)
        /// counts as changed.
        /// </summary>
        protected bool? configurationChanged;

        protected BarcodeBaseViewModel()
        {
            NumberFormatBase = "F";
            ShowMessageManagementPanel = true;
            TranslationsUpdatedHandler += TranslationsUpdated;
        }

        protected BarcodeBaseViewModel(BarcodeCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            NumberFormatBase = "F";
            ShowMessageManagementPanel = true;
            TranslationsUpdatedHandler += TranslationsUpdated;
        }

        public override string TranslationName => ScreenName;

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// True without a prompt when editing is off or there are no warnings; otherwise the user's
        /// refusal gives false.
        /// </summary>
        public override bool GetUserAcceptance()
        {
            if (!IsEditingEnabled)
                return true;

            var warningsCount = Messages.Count(x => x.Type == MessageType.Warning);
            var warningsAccepted = true;
            if (warningsCount > 0)
                ScreenEventManager.RaiseVerifyChange(string.Format(Translations["WarningsAcceptance"], warningsCount),
                    () => { }, () => warningsAccepted = false);

            return warningsAccepted;
        }

        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        protected virtual void TranslationsUpdated(object sender, EventArgs e)
        {
        }
    }
}
