/*
 * Provides the common DKD screen base. It fixes the number format and sets a watermark for sample
 * or worksheet certificates that follows translation changes. It also turns parent error and
 * message propagation into no-ops. Both constructors that take a certificate make the
 * specification verify changes each time the user moves to the next screen.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.ViewModels
{
    public abstract class DkdBaseViewModel : MiraCalBaseViewModel<IDkdCertificate>
    {
        // Parameterless constructor needed for Server Repository Initialization
        protected DkdBaseViewModel()
        {
            // The parameterless path sets only the number format and does not subscribe to moving
            // next.
            NumberFormatBase = "F";
        }

        protected DkdBaseViewModel(IDkdCertificate certificate, IProxy proxy, NorreRo.Core.ICertificateNavigation navigation, ILanguageInstance language, string screenName)
            : base(certificate, proxy, navigation, language, screenName)
        {
            NumberFormatBase = "F";

            OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);
        }

        protected DkdBaseViewModel(IDkdCertificate certificate, string screenName) : base(certificate, screenName)
        {
            NumberFormatBase = "F";

            OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);
        }

        #region Actions

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            UpdateTranslations();
            // The watermark is rebuilt whenever the translation collection changes, so it follows
            // a language switch.
            Translations.CollectionChanged += (sender, e) => UpdateTranslations();
        }

        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        public override IEnumerable<Message> GetChildMessages() =>  Enumerable.Empty<Message>();

        public override bool GetUserAcceptance() => true;

        #endregion Actions

        #region Certificate

        /// <summary>
        /// Sample takes precedence over worksheet. A certificate that is neither gets no watermark.
        /// </summary>
        private void UpdateTranslations() => WaterMarkText = CurrentCertificate.IsSample ? Translations["Sample"] : CurrentCertificate.IsWorksheet ? Translations["Worksheet"] : null;

        #endregion Certificate
    }
}
