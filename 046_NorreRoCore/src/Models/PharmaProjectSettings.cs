using System;
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.Models
{
    /// <summary>
    /// Settings for the Pharma certificates, read once from the "Pharma Settings" view; each key is the
    /// property's name.
    /// </summary>
    [Serializable]
    public class PharmaProjectSettings : IPharmaProjectSettings
    {
        public const string ViewName = "Pharma Settings";

        #region IPharmaProjectSettings Members

        public string FormNumber { get; set; }
        public bool EditableSmallestNetWeight { get; set; }

        #endregion

        protected PharmaProjectSettings()
        {
        }

        public static PharmaProjectSettings Initialize()
        {
            return new PharmaProjectSettings
            {
                FormNumber = SettingsCollector.Instance.GetStringNorreRoSetting(ViewName, nameof(FormNumber)),
                EditableSmallestNetWeight = SettingsCollector.Instance.GetBoolNorreRoSetting(ViewName, nameof(EditableSmallestNetWeight), false),
            };
        }
    }
}
