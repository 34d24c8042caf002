using System;
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.Models
{
    /// <summary>
    /// Settings for the Dimensioning certificates, read once from the "Dimensioning Settings" view; each key is the
    /// property's name.
    /// </summary>
    [Serializable]
    public class DimensioningProjectSettings : IDimensioningProjectSettings
    {
        public const string ViewName = "Dimensioning Settings";

        #region IDimensioningProjectSettings Members

        public bool AdditionalTestingProceduresRequired { get; set; }
        public bool DimensionalAccuracyRequired { get; set; }
        public bool DimensionalPerformanceRequired { get; set; }
        public bool FieldOfViewClippingRequired { get; set; }
        public string FormNumber { get; set; }
        public string ProcedureStatement { get; set; }
        public bool ServiceRecommendationsRequired { get; set; }
        public bool SystemConditionRequired { get; set; }

        #endregion

        protected DimensioningProjectSettings()
        {
        }

        public static DimensioningProjectSettings InitializeDimensioningProjectSettings()
        {
            return new DimensioningProjectSettings
            {
                AdditionalTestingProceduresRequired = SettingsCollector.Instance.GetBoolNorreRoSetting(ViewName, nameof(AdditionalTestingProceduresRequired), false),
                DimensionalAccuracyRequired = SettingsCollector.Instance.GetBoolNorreRoSetting(ViewName, nameof(DimensionalAccuracyRequired), false),
                DimensionalPerformanceRequired = SettingsCollector.Instance.GetBoolNorreRoSetting(ViewName, nameof(DimensionalPerformanceRequired), false),
                FieldOfViewClippingRequired = SettingsCollector.Instance.GetBoolNorreRoSetting(ViewName, nameof(FieldOfViewClippingRequired), false),
                FormNumber = SettingsCollector.Instance.GetStringNorreRoSetting(ViewName, nameof(FormNumber)),
                ProcedureStatement = SettingsCollector.Instance.GetStringNorreRoSetting(ViewName, nameof(ProcedureStatement)),
                ServiceRecommendationsRequired = SettingsCollector.Instance.GetBoolNorreRoSetting(ViewName, nameof(ServiceRecommendationsRequired), false),
                SystemConditionRequired = SettingsCollector.Instance.GetBoolNorreRoSetting(ViewName, nameof(SystemConditionRequired), false),
            };
        }
    }
}
