namespace NorreRo.Dimensioning.ViewModel.ApplicationDetails
{
    public partial class ConditionViewModel
    {
        /// <summary>
        /// One environmental condition of the application details screen; its translations and
        /// validation changes go to that screen.
        /// </summary>
        private ConditionViewModel(ApplicationDetailsViewModel parent, PRIRONOR.Certificates.DIM.Models.ConditionOption environmentCondition,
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
