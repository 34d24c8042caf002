/*
 * One required equipment entry in the equipment selection. It records whether the entry is
 * optional, which equipment types can replace it, and an indication result. When the selection
 * changes, SetRequired disables the entry if all of its replacement types are selected and
 * recomputes the result.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Titrator.ViewModels.EquipmentSelection
{
    public sealed class RequiredEquipmentViewModel : BaseEquipmentViewModel
    {
        private bool _isOptional;
        private IndicationResult _result;

        public RequiredEquipmentViewModel(TitratorBaseViewModel parentViewModel,
            EquipmentType equipmentType, IEnumerable<EquipmentType> replaceWith,
            bool isOptional) : base(parentViewModel, () => parentViewModel.Translations, equipmentType)
        {
            IsOptional = isOptional;
            // Stores its own list built from the given sequence, so later changes to the caller's
            // sequence are not seen here.
            ReplaceWith = new List<EquipmentType>(replaceWith);
            // Starts as Na until SetRequired is called.
            Result = IndicationResult.Na;
        }

        public bool IsOptional
        {
            get { return _isOptional; }
            set
            {
                _isOptional = value;
                RaisePropertyChanged(() => IsOptional);
            }
        }

        public List<EquipmentType> ReplaceWith { get; private set; }

        public IndicationResult Result
        {
            get { return _result; }
            set
            {
                _result = value;
                RaisePropertyChanged(() => Result);
            }
        }

        public void ChangeEquipmentSelection(bool selected, IEnumerable<EquipmentType> selectedEquipmentTypes)
        {
            Selected = selected;
            SetRequired(selectedEquipmentTypes);
        }

        /// <summary>
        /// Example: ReplaceWith {X, Y} with X, Y and Z selected and this entry not selected gives
        /// IsEnabled false and Result Fail; if the entry itself is selected, Result is Pass.
        /// </summary>
        public void SetRequired(IEnumerable<EquipmentType> selectedEquipmentTypes)
        {
            var canBeReplaced = CanBeReplaced(selectedEquipmentTypes);
            IsEnabled = !canBeReplaced;
            Result = Selected
                ? IndicationResult.Pass
                : (canBeReplaced
                    ? IndicationResult.Fail
                    : IndicationResult.Na);

        }

        private bool CanBeReplaced(IEnumerable<EquipmentType> selectedEquipmentTypes)
        {
            // An entry with no replacements can never be replaced, so it stays enabled.
            if (!ReplaceWith.Any()) return false;
            // Intersect yields distinct types, so this holds only when every replacement type is
            // selected and ReplaceWith has no duplicates.
            return ReplaceWith.Intersect(selectedEquipmentTypes).Count() == ReplaceWith.Count;
        }
    }
}
