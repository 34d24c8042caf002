/*
 * Sensitivity settings with a weight class, a drift value and the drift's unit.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable()]
    public class SensitivitySettings : SettingsBase
    {
        public string WeightClass { get; set; }
        public NumberDisplay SensitivityDrift { get; set; }
        public string SensitivityDriftUnitOfMeasure { get; set; }

        /// <summary>
        /// True when WeightClass contains "*": "F1*" gives true, while "F1" or a blank value gives
        /// false.
        /// </summary>
        [XmlIgnore()]
        public bool UseCmv => !string.IsNullOrWhiteSpace(WeightClass) && WeightClass.Contains("*");
    }
}
