/*
 * Drives the dialog in which a user picks the reason for replacing a reading. The constructor
 * wires the Save and Cancel commands, binds Title to the Header translation, builds a
 * reason-to-label map, and turns that map into PossibleReasons for the view; SelectedReason holds
 * the user's pick. Save is allowed only once a reason is selected. Both commands end the dialog
 * through Close: true for save and false for cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using NorreRo.CommonUi.Services.Screens;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System.Linq;

namespace NorreRo.CommonUi.Screens.AuditabilityDialog.ViewModel
{
    public class AuditabilityDialogViewModel : WorkspaceModel
    {
        private readonly AuditabilityDialogTranslations _translations;
        private readonly IReasonDescriptions<ValueChangeReason, IChangeableString> _reasonDescription;

        /// <summary>
        /// Used only between InitNames and BuildReasonCollection; the view binds to
        /// PossibleReasons, not to this map.
        /// </summary>
        private Dictionary<ValueChangeReason, IChangeableString> UserInteractiveReasonNames;

        public IReadOnlyCollection<ValueChangeReasonViewModel> PossibleReasons { get; private set; }

        /// <summary>
        /// CanSaveExecute reads the Value of this property to enable or disable saving.
        /// </summary>
        public ViewModelProperty<ValueChangeReasonViewModel> SelectedReason { get; set; } =
            new ViewModelProperty<ValueChangeReasonViewModel>(ViewModelPropertyOptions.Default);

        public ICommand SaveCommand { get; }

        public ICommand CancelCommand { get; }
        
        /// <summary>
        /// With nawiInstrument true, the typo reason is left out, so five reasons are offered
        /// instead of six.
        /// </summary>
        public AuditabilityDialogViewModel(AuditabilityDialogTranslations translations, IReasonDescriptions<ValueChangeReason, IChangeableString> reasonDescription, bool nawiInstrument = false)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _reasonDescription = reasonDescription ?? throw new ArgumentNullException(nameof(reasonDescription));
            SaveCommand = new RelayCommand(SaveExecute, CanSaveExecute);
            CancelCommand = new RelayCommand(Cancel);
            Title = ChangeableString.Create(_translations, x => x.Header);
            // Order matters: BuildReasonCollection iterates the map that InitNames creates, and
            // before InitNames runs that field is still null.
            InitNames(nawiInstrument);
            BuildReasonCollection();
        }

        private void InitNames(bool nawiInstrument)
        {
            // ToList takes one snapshot so the per-reason lookups below do not re-enumerate the
            // provider. FirstOrDefault on a tuple sequence returns a default tuple whose
            // description is null. For example, if the provider has no IncorrectWeight pair, ??
            // falls back to the local IncorrectTestWeight translation.
            var descriptions = _reasonDescription.GetDescriptions().ToList();
            UserInteractiveReasonNames = new Dictionary<ValueChangeReason, IChangeableString>()
            {
                {ValueChangeReason.EnvDisturbance, descriptions.FirstOrDefault(x => x.reason == ValueChangeReason.EnvDisturbance).description ?? ChangeableString.Create(_translations, x => x.EnvironmentalDisturbance)},
                {ValueChangeReason.DeviceNotSettled, descriptions.FirstOrDefault(x => x.reason == ValueChangeReason.DeviceNotSettled).description ?? ChangeableString.Create(_translations, x => x.DeviceWasNotSettled)},
                {ValueChangeReason.IncorrectLoadLocation, descriptions.FirstOrDefault(x => x.reason == ValueChangeReason.IncorrectLoadLocation).description ?? ChangeableString.Create(_translations, x => x.IncorrectTestLoadLocation)},
                {ValueChangeReason.IncorrectWeight, descriptions.FirstOrDefault(x => x.reason == ValueChangeReason.IncorrectWeight).description ?? ChangeableString.Create(_translations, x => x.IncorrectTestWeight)},
                {ValueChangeReason.IncorrectTestConfiguration, descriptions.FirstOrDefault(x => x.reason == ValueChangeReason.IncorrectTestConfiguration).description ?? ChangeableString.Create(_translations, x => x.IncorrectTestConfiguration)}
            };
            // Added after the five fixed entries, so for non-NAWI instruments the typo reason is
            // the sixth and is listed last.
            if (!nawiInstrument)
            {
                UserInteractiveReasonNames.Add(ValueChangeReason.ImproperlyTransposedReadingOrTypo,
                    descriptions.FirstOrDefault(x => x.reason == ValueChangeReason.ImproperlyTransposedReadingOrTypo)
                        .description ?? ChangeableString.Create(_translations,
                        x => x.ImproperlyTransposedReadingOrTypo));
            }
        }

        /// <summary>
        /// Creates one ValueChangeReasonViewModel per map entry, in the map's enumeration order,
        /// and exposes them as a read-only collection.
        /// </summary>
        private void BuildReasonCollection()
        {
            var list = new List<ValueChangeReasonViewModel>();
            foreach (var pair in UserInteractiveReasonNames)
            {
                list.Add(new ValueChangeReasonViewModel(pair.Key, pair.Value));
            }

            PossibleReasons = list;
        }
        
        /// <summary>
        /// No selection means no save, so a confirmed dialog always carries a chosen reason.
        /// </summary>
        private bool CanSaveExecute() => SelectedReason.Value != null;

        private void SaveExecute() => Close(true);

        /// <summary>
        /// Closing with false signals that the existing reading is kept.
        /// </summary>
        private void Cancel() => Close(false);
    }
}
