/*
 * Base view model for dimensioning screens. Each of its three constructors sets fixed-point number
 * formatting, shows the message panel and hooks the translation-update handler. It reports no
 * child messages, ends the upward error and message propagation, and asks the user to accept
 * pending warnings before continuing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;

namespace NorreRo.Dimensioning.ViewModel
{
    public class DimensioningBaseViewModel : MiraCalBaseViewModel<DimensioningCertificate>
    {
        public DimensioningBaseViewModel()
        {
            // "F" is the .NET fixed-point format specifier, applied as the base for number
            // formatting.
            NumberFormatBase = "F";
            ShowMessageManagementPanel = true;
            TranslationsUpdatedHandler += TranslationsUpdated;
        }
        protected DimensioningBaseViewModel(DimensioningCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName)
            : base(certificate, proxy, navigation, language, screenName)
        {
            NumberFormatBase = "F";
            ShowMessageManagementPanel = true;
            TranslationsUpdatedHandler += TranslationsUpdated;
        }
        protected DimensioningBaseViewModel(DimensioningCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            NumberFormatBase = "F";
            ShowMessageManagementPanel = true;
            TranslationsUpdatedHandler += TranslationsUpdated;
        }

        /// <summary>
        /// The screen's translations are loaded under its screen name, as BaseVM's are.
        /// </summary>
        public override string TranslationName => ScreenName;

        public override IEnumerable<Message> GetChildMessages()
        {
            // No child messages are reported at this level.
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Non-editable screens accept at once. Otherwise warnings are counted and, if any exist,
        /// the user is asked to confirm; declining sets the result to false. Example: three
        /// warnings prompt with the count 3, and a decline returns false.
        /// </summary>
        public override bool GetUserAcceptance()
        {
            if (IsEditingEnabled == false)
            {
                return true;
            }

            var alertCount = Messages.Count(x => x.Type == MessageType.Warning);
            var warningsAccepted = true;
            // The message is formatted even when there are no warnings; it is shown only if the
            // count is positive.
            var message = string.Format(Translations["WarningsAcceptance"], alertCount);

            if (alertCount > 0)
            {
                ScreenEventManager.RaiseVerifyChange(message, () => { }, () => warningsAccepted = false);
            }

            // Read right after the prompt, so a decline counts only if its callback runs before
            // RaiseVerifyChange returns.
            return warningsAccepted;
        }

        /// <summary>
        /// Empty, so error updates forwarded up from children go no further than this view model.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        /// <summary>
        /// Empty, so message updates forwarded up from children go no further than this view model.
        /// </summary>
        public override void UpdateParentMessages()
        {
        }

        /// <summary>
        /// Empty hook that derived screens override to react to new translations.
        /// </summary>
        protected virtual void TranslationsUpdated(object sender, EventArgs e)
        {
        }
    }
}
