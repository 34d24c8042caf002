using System.Configuration;

namespace NorreRo.Core.Properties
{
    /// <summary>
    /// The user's settings of this assembly: message panel filters and the certificate counters,
    /// kept in the user's configuration file.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [ApplicationScopedSetting]
        [DefaultSettingValue("NorreRo")]
        public string ServiceToolName => (string)this[nameof(ServiceToolName)];

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowErrors
        {
            get => (bool)this[nameof(ShowErrors)];
            set => this[nameof(ShowErrors)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowWarnings
        {
            get => (bool)this[nameof(ShowWarnings)];
            set => this[nameof(ShowWarnings)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowInfos
        {
            get => (bool)this[nameof(ShowInfos)];
            set => this[nameof(ShowInfos)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CertificateCounter
        {
            get => (string)this[nameof(CertificateCounter)];
            set => this[nameof(CertificateCounter)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SampleCertificateCounter
        {
            get => (string)this[nameof(SampleCertificateCounter)];
            set => this[nameof(SampleCertificateCounter)] = value;
        }
    }
}
