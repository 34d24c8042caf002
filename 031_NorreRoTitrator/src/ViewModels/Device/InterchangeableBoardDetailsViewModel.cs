/*
 * Edits one interchangeable board slot. The board type is picked from a list of enum names, and
 * their display labels come from the current translations. On an enabled slot, chip id, firmware
 * version and type become required of each other once any one of them is filled. Changing the type
 * invokes a callback supplied by the owner. ToModel parses the chosen type back into
 * InterchangeableBoardType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels.Device
{
    [Serializable]
    public sealed class InterchangeableBoardDetailsViewModel : BaseDeviceConfigurationDetailViewModel
    {
        private readonly Action _selectedTypeChanged;

        public InterchangeableBoardDetailsViewModel(TitratorBaseViewModel parentViewModel, InterchangeableBoardDetail detail,
            IEnumerable<string> availableEnumTypes, Action selectedTypeChangedAction) :
            base(parentViewModel, detail.ChipId, detail.InterchangeableBoardType?.ToString(), detail.FirmwareVersion, detail.Enabled)
        {
            Slot = detail.Slot;

            // The keys are the type names, and each value stays empty until LoadTypesTranslation
            // fills in a label. ToDictionary throws if the names contain duplicates.
            AvailableTypes = new ObservableDictionary<string, string>(availableEnumTypes.ToDictionary(x => x, y => string.Empty));

            LoadTypesTranslation();

            // A missing action becomes a no-op so that the setter can always call it.
            _selectedTypeChanged = selectedTypeChangedAction ?? (() => { });
        }

        /// <summary>
        /// The clone does not receive the type-changed callback, so setting SelectedType on it
        /// invokes nothing. The null-conditional call in the setter allows for this.
        /// </summary>
        private InterchangeableBoardDetailsViewModel(InterchangeableBoardDetailsViewModel other) : base(other)
        {
            Slot = other.Slot;
            AvailableTypes = new ObservableDictionary<string, string>(other.AvailableTypes);
        }

        public int Slot { get; private set; }

        public ObservableDictionary<string, string> AvailableTypes { get; set; }

        public bool Selected => !string.IsNullOrWhiteSpace(SelectedType);

        public override string SelectedType
        {
            get => base.SelectedType;
            set
            {
                base.SelectedType = value;
                _selectedTypeChanged?.Invoke();
            }
        }

        /// <summary>
        /// Each of these three properties is true only for an enabled slot where at least one of
        /// the other two fields is filled. For example, an enabled slot with ChipId "A1" and the
        /// rest blank gives FirmwareVersionRequired and TypeRequired true but ChipIdRequired false.
        /// A fully blank enabled slot requires nothing.
        /// </summary>
        public override bool FirmwareVersionRequired => (!string.IsNullOrWhiteSpace(ChipId) || !string.IsNullOrWhiteSpace(SelectedType)) && IsEnabled;

        public override bool ChipIdRequired => (!string.IsNullOrWhiteSpace(FirmwareVersion) || !string.IsNullOrWhiteSpace(SelectedType)) && IsEnabled;

        public override bool TypeRequired => (!string.IsNullOrWhiteSpace(FirmwareVersion) || !string.IsNullOrWhiteSpace(ChipId)) && IsEnabled;

        public override string SelectedTypeVaidationMessageKey => "InterchangeableBoardTypeIsRequired";

        public InterchangeableBoardDetail ToModel()
        {
            // The parse ignores case. A null, blank or unknown SelectedType throws, so only slots
            // with a valid type can be converted.
            if (!Enum.TryParse(SelectedType, true, out InterchangeableBoardType selectedType))
                throw new ArgumentException($"SelectedType value of '{SelectedType}' cannot be converted into InterchangeableBoardType.");

            return new InterchangeableBoardDetail(Slot, IsEnabled, selectedType, ChipId, FirmwareVersion);
        }

        public override object Clone()
        {
            return new InterchangeableBoardDetailsViewModel(this);
        }

        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            // The base handling runs first, and then the type labels are refreshed from the new
            // translations.
            base.TranslationsChanged(translations);

            LoadTypesTranslation();
        }

        private void LoadTypesTranslation()
        {
            // Translation keys are matched to type names ignoring case. A type with no translation
            // keeps its previous label, which is empty the first time.
            foreach (var availableType in
                from translation in Translations()
                join availableItem in AvailableTypes on
                    translation.Key.ToUpperInvariant() equals availableItem.Key.ToUpperInvariant()
                select new
                {
                    Translation = translation.Value,
                    availableItem.Key
                })
            {
                AvailableTypes[availableType.Key] = availableType.Translation;
            }

            RaisePropertyChanged(() => AvailableTypes);
        }
    }

    public class InterchangeableBoardDetailsViewModelValidation : BaseDeviceConfigurationDetailViewModelValidator<InterchangeableBoardDetailsViewModel>
    {
        public InterchangeableBoardDetailsViewModelValidation()
        {
        }
    }
}
