/*
 * Stores whether a partial calibration is chosen and its value as a NumberDisplay, with value
 * equality so that two instances holding equal data match.
 */
using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ACC.Models
{
    [Serializable]
    public class PartialCalibration
    {
        [XmlElement("PartialCalibrationSelected")]
        public bool PartialCalibrationSelected { get; set; }
        [XmlElement("PartialCalibrationValue")]
        public NumberDisplay PartialCalibrationValue { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as PartialCalibration);
        }

        /// <summary>
        /// Two null values count as equal, and when both are set NumberDisplay.Equals decides; a
        /// null on only one side makes them differ.
        /// </summary>
        public virtual bool Equals(PartialCalibration other)
        {
            return ReferenceEquals(this, other) || 
                   (other != null
                    && PartialCalibrationSelected == other.PartialCalibrationSelected
                    && ((PartialCalibrationValue == null && other.PartialCalibrationValue == null) ||
                        (PartialCalibrationValue != null && other.PartialCalibrationValue != null &&
                         PartialCalibrationValue.Equals(other.PartialCalibrationValue))));
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplication binds tighter than XOR, so this is (valueHash*397) ^ flagHash,
                // with 0 used for a missing value.
                return (PartialCalibrationValue == null ? 0 : PartialCalibrationValue.GetHashCode())
                       * 397 ^ PartialCalibrationSelected.GetHashCode();
            }
        }
    }
}
