using System;

namespace NorreRo.Dimensioning.ViewModel.Decision
{
    public partial class DecisionOptionViewModel
    {
        /// <summary>
        /// One option of the decision screen; a change of its selection is reported through
        /// notifySelectedChanged, its translations and validation changes go to that screen.
        /// </summary>
        private DecisionOptionViewModel(DecisionViewModel parent, PRIRONOR.Certificates.DIM.Models.DecisionOption option, Action notifySelectedChanged)
        {
            DecisionOption = option;
            this.notifySelectedChanged = notifySelectedChanged;
            translations = () => parent.Translations;
            updateParentErrors = parent.UpdateParentErrors;
            updateParentMessages = parent.UpdateParentMessages;
        }
    }
}
