using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using ISFS.WPF.Core.ViewModels;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// Base for certificate screen view models; it treats itself as the root of its validation
    /// tree, so parent error and message updates do nothing and it has no child messages.
    /// </summary>
    public abstract class BaseVM<TCertificate> : MiraCalBaseViewModel<TCertificate> , ICloneable where TCertificate : ICertificate<ICertificateCustomer,ICertificateDevice,ISpecificationData>
    {
        /// <summary>
        /// Contains the date time format provider we will use to generate date and time formats
        /// </summary>
        protected readonly IDateTimeFormatProvider _dateTimeFormatProvider;

        public string DateFormat
        {
            get { return _dateTimeFormatProvider?.DateFormat; }
        }

        public string DateTimeFormat
        {
            get { return _dateTimeFormatProvider?.DateTimeFormat; }
        }

        public string TimeFormat
        {
            get { return _dateTimeFormatProvider?.TimeFormat; }
        }

        /// <summary>
        /// This will be hit anytime a save is triggered from this view model, we use this internally to hook
        /// onto the save event to allow us to trigger responses to a save event without adding a save dependency
        /// to the view model
        /// </summary>
        public event EventHandler<SavedEventArgs<TCertificate>> Saved;

        protected BaseVM()
        {
        }

        protected BaseVM(TCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider) : base(certificate, proxy, navigation, language, screenName)
        {
            _dateTimeFormatProvider = dateTimeFormatProvider;

            // Force fixed-point number formatting
            MiraCalBaseViewModel.NumberFormatBase = "F";

            ShowMessageManagementPanel = true;
        }

        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);

            RaisePropertyChanged(nameof(Translations));
            TranslationsUpdated();
        }

        /// <summary>
        /// The screen's translations are loaded under its screen name.
        /// </summary>
        public override string TranslationName => ScreenName;

        public virtual BaseVM<TCertificate> GetParent()
        {
            return null;
        }

        /// <summary>
        /// This uses the Common ObjectClone implementation to create a copy of this view model instance
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            return this.ObjectClone();
        }

        protected void RaiseSaved()
        {
            Saved?.Invoke(this, new SavedEventArgs<TCertificate>(CurrentCertificate));
        }

        public override bool CanMoveNext(object obj)
        {
            // Moving on needs navigation to exist, to allow it, and this view model to be valid.
            return Navigation != null && Navigation.CanMoveNext() && IsValid;
        }

        protected override void Save()
        {
            // Saved is raised only after the base save has returned without throwing.
            base.Save();
            RaiseSaved();
        }

        /// <summary>
        /// Will initialize the thread cultures (which are used when parsing date time formats when saving, in the entities) 
        /// </summary>
        protected virtual void InitializeDataFormatting()
        {
            // A specific culture is built from the current name so that its DateTimeFormat can be
            // changed; patterns the provider leaves null keep the culture's own defaults.
            CultureInfo dtCulture = CultureInfo.CreateSpecificCulture(CultureInfo.CurrentCulture.Name);

            dtCulture.DateTimeFormat.ShortDatePattern = DateFormat ?? dtCulture.DateTimeFormat.ShortDatePattern;
            dtCulture.DateTimeFormat.ShortTimePattern = TimeFormat ?? dtCulture.DateTimeFormat.ShortTimePattern;
            dtCulture.DateTimeFormat.FullDateTimePattern = DateTimeFormat ?? dtCulture.DateTimeFormat.FullDateTimePattern;

            // Only the current thread's culture is replaced, so date parsing on save follows these
            // patterns only on this thread.
            Thread.CurrentThread.CurrentCulture = dtCulture;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Default to the first option if none are set
            StoredOption = StoredOption ?? AvailableForOptions.FirstOrDefault();

            InitializeDataFormatting();

            // Both the handler and the dictionary's CollectionChanged call TranslationsUpdated, so
            // one translation change can run the hook more than once; overrides should not mind
            // repeated calls.
            TranslationsUpdatedHandler += (sender, e) => { TranslationsUpdated(); };

            Translations.CollectionChanged += (sender, e) => { TranslationsUpdated(); };
        }

        /// <summary>
        /// Does Nothing here... but allows the view models to run
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        /// <summary>
        /// Does Nothing here... but allows the view models to run
        /// </summary>
        public override void UpdateParentMessages()
        {
        }

        /// <summary>
        /// This view model treats itself as the root view model, it has no children, and will return an
        /// empty enumerable
        /// </summary>
        /// <returns></returns>
        public override System.Collections.Generic.IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Get warnings acceptance from user before save.
        /// </summary>
        /// <returns>False - User decided to cancel save and verify warnings.</returns>
        public override bool GetUserAcceptance()
        {
            // When editing is disabled nothing can be saved with warnings, so acceptance is
            // granted without asking.
            if (!IsEditingEnabled)
            {
                return true;
            }

            int warningNumber = Messages.Count(x => x.Type == MessageType.Warning);

            bool warningsAccepted = true;

            // The format string is read even when there are no warnings, so Translations must
            // contain "WarningsAcceptance" or this throws before the count is checked.
            string message = string.Format(Translations["WarningsAcceptance"], warningNumber);

            if (warningNumber > 0)
            {
                // Acceptance stays true unless the cancel callback runs; the result is only right
                // if RaiseVerifyChange runs its callbacks before returning.
                ScreenEventManager.RaiseVerifyChange(message, () => { }, () => warningsAccepted = false);
            }

            return warningsAccepted;
        }

        /// <summary>
        /// In the event that the translations are updated, this is a hook in for the view models to override
        /// so they can update their current state however necessary (e.g. like recalculating translation substitutes,
        /// or re-updating their completion, validation status etc)
        /// </summary>
        protected virtual void TranslationsUpdated()
        {
        }
    }
}
