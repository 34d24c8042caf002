/*
 * Backs the popup that creates a weight set. The user picks a set type, then a weight system and a
 * class from lists that depend on that type, then chooses whether nominal values come from
 * defaults or are typed in. Setting the type clears system and class and re-raises notifications
 * for the dependent lists, and reading a list that has exactly one entry selects that entry. The
 * type and class setters drive the enable flags and the two nominal-value choices, and
 * IsAddWeightEnabled gates the add action. The validator repeats the required fields and the rule
 * that at least one nominal option is on.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Core.Common;
using FluentValidation;
using static PRIRONOR.Certificates.Common.Utils.Extensions;

namespace NorreRo.Core.ViewModels
{
    public class AddWeightSetPopupViewModel : PopupBaseViewModel
    {
        public AddWeightSetPopupViewModel() : base() { }

        public override string TranslationName => "Settings";

        public static IList<string> WeightSetTypes => WeightEquipment.WeightSetTypes;

        public bool MultipleWeightSystemsAvailable => WeightSystems != null && WeightSystems.Count > 1;

        public IList<string> WeightSystems
        {
            get
            {
                // This is null while no type is chosen.
                var weightSystems = _weightSetType != null ? WeightEquipment.GetWeightSystems(WeightSetType): null;
                // Reading this getter has a side effect: a single system is assigned to
                // WeightSystem, whose setter raises its own notifications. The UI re-reading the
                // list after a type change is therefore what fills the value.
                if (weightSystems != null && weightSystems.Count == 1)
                {
                    WeightSystem = weightSystems[0];
                }
                return weightSystems;
            }
        }

        public bool MultipleWeightSetClassesAvailable => WeightSetClasses != null && WeightSetClasses.Count > 1;

        public IList<string> WeightSetClasses
        {
            get
            {
                // This works like WeightSystems. Assigning the only class also runs the Class
                // setter, which recalculates the nominal-value flags.
                var weightSetClasses = _weightSetType != null ? WeightEquipment.GetWeightSetClasses(WeightSetType) : null;
                if (weightSetClasses != null && weightSetClasses.Count == 1)
                {
                    Class = weightSetClasses[0];
                }
                return weightSetClasses;
            }
        }

        /// <summary>
        /// Under the Class set type, this class name allows custom nominal input only.
        /// </summary>
        private const string SeuilWeightSetClass = "Seuil";

        private string _weightSetType;
        public string WeightSetType
        {
            get => _weightSetType;
            set
            {
                // The previous value is kept to detect a real change and to know when the Leader
                // type is being left.
                var prevValue = _weightSetType;
                _weightSetType = value;

                // Set/change Values checkbox state and value
                if (prevValue != _weightSetType)
                {
                    // System and class belong to the previous type, so they are cleared here; a
                    // single option for the new type is selected again when the lists are read.
                    WeightSystem = null;
                    // _weightSetType already holds the new value, so this null assignment runs the
                    // Class setter for the new type. For Leader it locks both options with
                    // defaults on. For any other type it enables both options and clears both
                    // choices.
                    Class = null;
                    // These branches set the Leader state again when entering Leader, and the
                    // unlocked, cleared state when leaving it.
                    if (_weightSetType != null && _weightSetType.Equals(PRIRONOR.Certificates.Common.Models.WeightSetType.Leader.GetStringValue(), System.StringComparison.InvariantCulture))
                    {
                        IsStandardNominalValuesEnabled = IsCustomNominalValuesEnabled = false;
                        PopulateWithDefaultNominalWeightValues = true;
                        InputCustomNominalValues = false;
                    }
                    else if (prevValue != null && prevValue.Equals(PRIRONOR.Certificates.Common.Models.WeightSetType.Leader.GetStringValue(), System.StringComparison.InvariantCulture))
                    {
                        IsStandardNominalValuesEnabled = IsCustomNominalValuesEnabled = true;
                        PopulateWithDefaultNominalWeightValues = false;
                        InputCustomNominalValues = false;
                    }
                }

                // These notifications go out even when the value did not change, so the lists are
                // re-read and may run the single-entry auto-selection again.
                RaisePropertyChanged(() => WeightSetType);
                RaisePropertyChanged(() => WeightSystems);
                RaisePropertyChanged(() => MultipleWeightSystemsAvailable);
                RaisePropertyChanged(() => WeightSetClasses);
                RaisePropertyChanged(() => MultipleWeightSetClassesAvailable);
                RaisePropertyChanged(() => IsAddWeightEnabled);
            }
        }
        
        /// <summary>
        /// Both enable flags start true, so both options are open before any type is chosen.
        /// </summary>
        private bool _IsCustomNominalValuesEnabled = true;
        public bool IsCustomNominalValuesEnabled
        {
            get => _IsCustomNominalValuesEnabled;
            set
            {
                if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(value, _IsCustomNominalValuesEnabled))
                {
                    _IsCustomNominalValuesEnabled = value;
                    this.RaisePropertyChanged("IsCustomNominalValuesEnabled");
                }
            }
        }

        private bool _IsStandardNominalValuesEnabled = true;
        public bool IsStandardNominalValuesEnabled
        {
            get => _IsStandardNominalValuesEnabled;
            set
            {
                if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(value, _IsStandardNominalValuesEnabled))
                {
                    _IsStandardNominalValuesEnabled = value;
                    this.RaisePropertyChanged("IsStandardNominalValuesEnabled");
                }
            }
        }

        private string _weightSystem;
        public string WeightSystem
        {
            get => _weightSystem;
            set
            {
                // There is no equality check here, so every assignment raises notifications,
                // including the auto-selection done in WeightSystems.
                _weightSystem = value;
                RaisePropertyChanged(() => WeightSystem);
                RaisePropertyChanged(() => IsAddWeightEnabled);
            }
        }

        private string _class;
        public string Class
        {
            get => _class;
            set
            {
                _class = value;
                // Three outcomes are checked in order. Class type with the Seuil class forces
                // custom input only. Leader type forces defaults, with both options locked.
                // Anything else, including a null class, unlocks both options and clears both
                // choices. Example: type Class with class Seuil gives Standard disabled, Custom
                // enabled, Populate false and Input true. IsAddWeightEnabled then becomes true
                // once a system is set.
                if (
                        WeightSetType != null
                        && WeightSetType.Equals(PRIRONOR.Certificates.Common.Models.WeightSetType.Class.GetStringValue(), System.StringComparison.InvariantCulture)
                        && value != null
                        && value.Equals(SeuilWeightSetClass, System.StringComparison.InvariantCulture)
                   ) 
                {
                    IsStandardNominalValuesEnabled = false;
                    IsCustomNominalValuesEnabled = true;
                    PopulateWithDefaultNominalWeightValues = false;
                    InputCustomNominalValues = true;
                }
                else if (WeightSetType != null && WeightSetType.Equals(PRIRONOR.Certificates.Common.Models.WeightSetType.Leader.GetStringValue(), System.StringComparison.InvariantCulture))
                {
                    IsStandardNominalValuesEnabled = IsCustomNominalValuesEnabled = false;
                    PopulateWithDefaultNominalWeightValues = true;
                    InputCustomNominalValues = false;
                }
                else
                {
                    IsStandardNominalValuesEnabled = true;
                    IsCustomNominalValuesEnabled = true;
                    PopulateWithDefaultNominalWeightValues = false;
                    InputCustomNominalValues = false;
                }
                RaisePropertyChanged(() => Class);
                RaisePropertyChanged(() => IsAddWeightEnabled);
            }
        }

        private bool _populateWithDefaultNominalWeightValues;
        public bool PopulateWithDefaultNominalWeightValues
        {
            get => _populateWithDefaultNominalWeightValues;
            set
            {
                // Each choice setter also raises the other's notification, so bindings on both
                // refresh together. Nothing here makes the two flags exclusive, so both can be
                // true.
                _populateWithDefaultNominalWeightValues = value;
                RaisePropertyChanged(() => PopulateWithDefaultNominalWeightValues);
                RaisePropertyChanged(() => InputCustomNominalValues);
                RaisePropertyChanged(() => IsAddWeightEnabled);
            }
        }

        private bool _inputCustomNominalValues;
        public bool InputCustomNominalValues
        {
            get => _inputCustomNominalValues;
            set
            {
                _inputCustomNominalValues = value;
                RaisePropertyChanged(() => InputCustomNominalValues);
                RaisePropertyChanged(() => PopulateWithDefaultNominalWeightValues);
                RaisePropertyChanged(() => IsAddWeightEnabled);
            }
        }

        /// <summary>
        /// True only when type, system and class are non-blank and at least one nominal option is
        /// on. Example: Leader with a system and a class gives true, because Populate is forced on.
        /// </summary>
        public bool IsAddWeightEnabled
            => !string.IsNullOrWhiteSpace(WeightSetType) 
            && !string.IsNullOrWhiteSpace(WeightSystem) 
            && !string.IsNullOrWhiteSpace(Class)
            && (PopulateWithDefaultNominalWeightValues || InputCustomNominalValues);
    }

    public class AddWeightSetPopupViewModelValidator : MiraCalBaseValidator<AddWeightSetPopupViewModel>
    {
        public AddWeightSetPopupViewModelValidator()
        {
            RuleFor(x => x.WeightSetType).NotNull();
            RuleFor(x => x.WeightSystem).NotNull();
            RuleFor(x => x.Class).NotNull();
            // These two Must rules fail both properties when neither option is chosen. Either
            // option alone satisfies both rules.
            RuleFor(x => x.PopulateWithDefaultNominalWeightValues).Must((vm, p) => vm.InputCustomNominalValues || p);
            RuleFor(x => x.InputCustomNominalValues).Must((vm, p) => vm.PopulateWithDefaultNominalWeightValues || p);
        }
    }
}
