using System;
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.Models
{
    /// <summary>
    /// Settings for the Titrator certificates, read once from the "Titrator Settings" view; each key is the
    /// property's name.
    /// </summary>
    [Serializable]
    public class TitratorProjectSettings : ITitratorProjectSettings
    {
        public const string ViewName = "Titrator Settings";

        #region ITitratorProjectSettings Members

        public string FormVersion { get; set; }
        public string CompactGuidelineNumber { get; set; }
        public string ExcellenceGuidelineNumber { get; set; }

        #endregion

        protected TitratorProjectSettings()
        {
        }

        public static TitratorProjectSettings Initialize()
        {
            return new TitratorProjectSettings
            {
                FormVersion = SettingsCollector.Instance.GetStringNorreRoSetting(ViewName, nameof(FormVersion)),
                CompactGuidelineNumber = SettingsCollector.Instance.GetStringNorreRoSetting(ViewName, nameof(CompactGuidelineNumber)),
                ExcellenceGuidelineNumber = SettingsCollector.Instance.GetStringNorreRoSetting(ViewName, nameof(ExcellenceGuidelineNumber)),
            };
        }
    }
}
