using System;
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.Models
{
    /// <summary>
    /// Settings for the Flv certificates, read once from the "FLV Settings" view; each key is the
    /// property's name.
    /// </summary>
    [Serializable]
    public class FlvProjectSettings : IFlvProjectSettings
    {
        public const string ViewName = "FLV Settings";

        #region IFlvProjectSettings Members

        public bool InitialInspectionSetting { get; protected set; }
        public bool PeriodicInspectionSetting { get; protected set; }
        public bool RepairInspectionSetting { get; protected set; }

        #endregion

        protected FlvProjectSettings()
        {
        }

        public static FlvProjectSettings Initialize()
        {
            return new FlvProjectSettings
            {
                InitialInspectionSetting = SettingsCollector.Instance.GetBoolNorreRoSetting(ViewName, nameof(InitialInspectionSetting), false),
                PeriodicInspectionSetting = SettingsCollector.Instance.GetBoolNorreRoSetting(ViewName, nameof(PeriodicInspectionSetting), false),
                RepairInspectionSetting = SettingsCollector.Instance.GetBoolNorreRoSetting(ViewName, nameof(RepairInspectionSetting), false),
            };
        }
    }
}
