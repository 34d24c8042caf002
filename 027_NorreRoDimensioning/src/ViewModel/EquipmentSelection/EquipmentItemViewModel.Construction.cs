using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Dimensioning.ViewModel.EquipmentSelection
{
    public partial class EquipmentItemViewModel
    {
        /// <summary>
        /// A box of the equipment selection screen, which gives it the device configuration, the
        /// translations and hears of its selection and validation changes. A mock-up or a copy
        /// (no parent) reports to nobody.
        /// </summary>
        private EquipmentItemViewModel(TestEquipmentSelectionViewModel parent, DimensioningBoxEquipment equipment, bool isSelected,
            bool isMockUp, bool isCopy)
        {
            this.equipment = equipment;
            this.isSelected = isSelected;
            IsMockUp = isMockUp;
            var notifyingParent = isCopy ? null : parent;
            deviceConfiguration = () => parent?.CurrentCertificate.Device.Configuration;
            translations = () => parent?.Translations ?? new TranslationDictionary();
            notifyWhenIsSelectedChangedAction = () => notifyingParent?.HandleIsSelectedChildFlagChanged();
            updateParentErrors = () => notifyingParent?.UpdateParentErrors();
            updateParentMessages = () => notifyingParent?.UpdateParentMessages();
        }
    }
}
