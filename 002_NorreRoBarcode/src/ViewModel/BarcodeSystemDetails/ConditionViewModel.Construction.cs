using BarcodeConditionType = NorreRo.Barcode.Model.BarcodeConditionType;

namespace NorreRo.Barcode.ViewModel.BarcodeSystemDetails
{
    public partial class ConditionViewModel
    {
        /// <summary>
        /// One environmental condition of the system details screen; its translations and
        /// validation changes go to that screen.
        /// </summary>
        private ConditionViewModel(BarcodeSystemDetailsViewModel parent, BarcodeConditionType environmentCondition,
            bool isChecked, string otherDescription)
        {
            EnvironmentCondition = environmentCondition;
            this.isChecked = isChecked;
            this.otherDescription = otherDescription;
            translations = () => parent.Translations;
            updateParentErrors = parent.UpdateParentErrors;
            updateParentMessages = parent.UpdateParentMessages;
        }
    }
}
