/*
 * Base for an editable device configuration entry that holds a chip id, firmware version, selected
 * type and enabled flag. It exposes the selected type's translation and leaves to subclasses which
 * fields are required, which validation message key the type uses, and how to clone. Each field
 * setter raises change notifications for the field, its dependent values and the required flags,
 * so the UI refreshes them together. Requests to update the parent's errors and messages go to
 * callbacks stored on the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Titrator.ViewModels.Device
{
    public abstract partial class BaseDeviceConfigurationDetailViewModel : BaseValidatingViewModel, ICloneable
    {
        protected readonly Func<TranslationDictionary> Translations;
        private readonly Action _updateParentErrors;
        private readonly Action _updateParentMessages;
        private string _chipId;
        private string _firmwareVersion;
        private string _selectedType;

        /// <summary>
        /// Copy constructor for subclasses: it takes chip id, type, firmware version and enabled
        /// flag from another instance and passes null as the first argument of the main
        /// constructor.
        /// </summary>
        protected BaseDeviceConfigurationDetailViewModel(BaseDeviceConfigurationDetailViewModel other)
            : this(null, other.ChipId, other.SelectedType, other.FirmwareVersion, other.IsEnabled)
        {
        }

        public abstract bool FirmwareVersionRequired { get; }

        public abstract bool ChipIdRequired { get; }

        public abstract bool TypeRequired { get; }

        public bool IsEnabled { get; private set; }

        /// <summary>
        /// Looks up the current SelectedType in the dictionary returned by the Translations
        /// delegate, so the result changes when either of them changes.
        /// </summary>
        public string SelectedTypeTranslation
        {
            get { return Translations()[SelectedType]; }
        }

        public abstract string SelectedTypeVaidationMessageKey { get; }

        public virtual string SelectedType
        {
            get { return _selectedType; }
            set
            {
                _selectedType = value;
                RaisePropertyChanged(() => SelectedType);
                RaisePropertyChanged(() => SelectedTypeTranslation);
                // The required flags are abstract and may depend on any field, so every field
                // change re-raises them.
                RaiseRequired();
            }
        }

        public string ChipId
        {
            get { return _chipId; }
            set
            {
                _chipId = value;
                RaisePropertyChanged(() => ChipId);
                RaiseRequired();
            }
        }

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            set
            {
                _firmwareVersion = value;
                RaisePropertyChanged(() => FirmwareVersion);
                RaiseRequired();
            }
        }

        public override void UpdateParentErrors()
        {
            _updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            _updateParentMessages();
        }

        /// <summary>
        /// This view model has no children, so it contributes no child messages.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            // The translation lookup result depends on the dictionary, so it must be re-raised
            // after a translation change.
            RaisePropertyChanged(() => SelectedTypeTranslation);
        }

        /// <summary>
        /// Raises the three required flags and then every field and the type translation, so
        /// bindings that depend on the subclass's required logic re-read everything.
        /// </summary>
        private void RaiseRequired()
        {
            RaisePropertyChanged(() => FirmwareVersionRequired);
            RaisePropertyChanged(() => ChipIdRequired);
            RaisePropertyChanged(() => TypeRequired);
            RaisePropertyChanged(() => FirmwareVersion);
            RaisePropertyChanged(() => ChipId);
            RaisePropertyChanged(() => SelectedType);
            RaisePropertyChanged(() => SelectedTypeTranslation);
        }

        public abstract object Clone();
    }
}
