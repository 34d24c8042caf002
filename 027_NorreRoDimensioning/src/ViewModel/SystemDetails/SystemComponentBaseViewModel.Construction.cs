using NorreRo.Core.ViewModels;

namespace NorreRo.Dimensioning.ViewModel.SystemDetails
{
    public abstract partial class SystemComponentBaseViewModel
    {
        /// <summary>
        /// A device of the system details screen; its validation changes go to the screen that
        /// holds it (a copy has none and reports to nobody).
        /// </summary>
        protected SystemComponentBaseViewModel(BaseValidatingViewModel parentViewModel, string serialNumber, string manufacturer,
            string model, string approvalNumber)
        {
            this.serialNumber = serialNumber;
            this.manufacturer = manufacturer;
            this.model = model;
            this.approvalNumber = approvalNumber;
            updateParentErrors = () => parentViewModel?.UpdateParentErrors();
            updateParentMessages = () => parentViewModel?.UpdateParentMessages();
        }
    }
}
