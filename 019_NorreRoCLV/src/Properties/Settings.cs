using System.Configuration;

namespace NorreRo.CLV.Properties
{
    /// <summary>
    /// The user's settings of this assembly, kept in the user's configuration file.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>The weight set list shows available sets only.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShowEnabledDevicesOnly
        {
            get => (bool)this[nameof(ShowEnabledDevicesOnly)];
            set => this[nameof(ShowEnabledDevicesOnly)] = value;
        }
    }
}
