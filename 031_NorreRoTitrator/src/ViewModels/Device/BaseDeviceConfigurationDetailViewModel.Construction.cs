using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Titrator.ViewModels.Device
{
    public abstract partial class BaseDeviceConfigurationDetailViewModel
    {
        /// <summary>
        /// A board or dosing unit row of the device screen: its values, whether it is fitted, and
        /// the screen's translations and error reporting (none for a copy, which has no screen).
        /// </summary>
        protected BaseDeviceConfigurationDetailViewModel(TitratorBaseViewModel parentViewModel, string chipId, string selectedType, string firmwareVersion, bool isEnabled)
        {
            Translations = () => parentViewModel?.Translations ?? new TranslationDictionary();
            _updateParentErrors = () => parentViewModel?.UpdateParentErrors();
            _updateParentMessages = () => parentViewModel?.UpdateParentMessages();
            _chipId = chipId;
            _selectedType = selectedType;
            _firmwareVersion = firmwareVersion;
            IsEnabled = isEnabled;
        }
    }
}
