/*
 * Common base for SSTR certificate screens, layering date and time formatting, a header and
 * footer, a stored option and a Saved notification on MiraCalBaseViewModel. The constructor hooks
 * a specification change check onto OnMovingNext and builds the header and footer.
 * InitializeViewModel then picks the first available option, applies the culture formats and
 * subscribes to translation updates. Save runs the base save, resets the stored option and then
 * raises Saved, which SSTRBaseChildVM listens to through weak events. The parent-related hooks are
 * empty here, and child view models override them.
 */
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Converters;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;


namespace NorreRo.SSTR.ViewModels
{
    // Arguments passed on in the event Saved that is raised when a model has been saved.
    public class SavedEventArgs : EventArgs
    {
        public SavedEventArgs(ISSTRCertificate certificate)
        {
            Certificate = certificate;
        }

        public ISSTRCertificate Certificate { get; }
    }

    public abstract class SSTRBaseVM : MiraCalBaseViewModel<ISSTRCertificate>
    {
        /// <summary>
        /// Raised at the end of Save and carries the current certificate.
        /// </summary>
        public event EventHandler<SavedEventArgs> Saved;

        protected readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        protected readonly ITypeMapper _mapper;

        protected SSTRBaseVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper)
            : base(certificate, proxy, navigation, language, screenName)
        {
            _dateTimeFormatProvider = dateTimeFormatProvider;
            _mapper = mapper;

            NumberFormatBase = "F";
            ShowMessageManagementPanel = true;

            // Before moving to the next screen, the certificate's specification verifies its
            // changes against this view model.
            OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);
            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }

        public string DateFormat => _dateTimeFormatProvider?.DateFormat;
        public string DateTimeFormat => _dateTimeFormatProvider?.DateTimeFormat;
        public string TimeFormat =>  _dateTimeFormatProvider?.TimeFormat;

        public virtual SSTRBaseVM GetParent()
        {
            return null;
        }

        protected void RaiseSaved()
        {
            Saved?.Invoke(this, new SavedEventArgs(CurrentCertificate));
        }

        protected override void Save()
        {
            base.Save();
            // The option is reset before Saved is raised, so listeners already see the first
            // available option.
            SetStoredOption(AvailableForOptions.FirstOrDefault());
            RaiseSaved();
        }

        protected virtual void SetStoredOption(Options options)
        {
            StoredOption = options;
        }

        protected virtual void InitializeDataFormatting()
        {
            // Works on a copy of the current culture so its patterns can be changed. Each
            // configured format replaces the matching pattern, and a null format, for example when
            // there is no provider, keeps the culture default. Only the current thread is
            // affected.
            var culture = CultureInfo.CreateSpecificCulture(CultureInfo.CurrentCulture.Name);
            culture.DateTimeFormat.ShortDatePattern = DateFormat ?? culture.DateTimeFormat.ShortDatePattern; 
            culture.DateTimeFormat.ShortTimePattern = TimeFormat ??  culture.DateTimeFormat.ShortTimePattern; 
            culture.DateTimeFormat.FullDateTimePattern =DateTimeFormat ?? culture.DateTimeFormat.FullDateTimePattern; 
            Thread.CurrentThread.CurrentCulture = culture;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            SetStoredOption(AvailableForOptions.FirstOrDefault());
            InitializeDataFormatting();

            // A translations reload and any change to the Translations collection both end up in
            // TranslationsUpdated.
            TranslationsUpdatedHandler += (s, e) => TranslationsUpdated();
            Translations.CollectionChanged += (s, e) => TranslationsUpdated();
        }

        public override void UpdateParentErrors()
        { }

        public override void UpdateParentMessages()
        { }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        public override bool GetUserAcceptance()
        {
            // With editing disabled there is nothing to accept, so navigation goes ahead.
            if (!IsEditingEnabled)
                return true;

            var warningCount = Messages.Count(x => x.Type == MessageType.Warning);
            var warningsAccepted = true;
            // The warning count fills the first placeholder of the translated text; with 3
            // warnings, for example, the message shows 3.
            var warningMsg = string.Format(Translations["WarningsAcceptance"], warningCount);
            if (warningCount > 0)
            {
                // warningsAccepted is read right after this call, so only a Cancel handled before
                // the call returns gives false. With zero warnings no prompt is shown and the
                // method returns true.
                ScreenEventManager.RaiseVerifyChange(warningMsg, () =>
                {
                    // OK Pressed
                }, () => // Cancel Pressed
                {
                    // Without acceptance we can't do continue
                    warningsAccepted = false;
                }, false);
            }
            return warningsAccepted;
        }

        protected virtual void TranslationsUpdated()
        { }
    }
}
