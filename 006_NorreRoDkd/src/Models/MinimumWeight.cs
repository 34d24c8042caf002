/*
 * Minimum weight results stored as a list of measurements, each tied to a range number. Accuracy
 * and safety factor are created by the constructor; the as-found and as-left values start
 * unassigned.
 */
using PRIRONOR.Certificates.Common.Models;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorreRo.Dkd.Models
{
    public class MinimimWeight
    {
        #region Properties

        /// <summary>
        /// XmlElement on a list writes each measurement as a repeated MinimimWeightPoint element
        /// directly inside the parent, with no wrapper. The list is not created up front, so it is
        /// null until assigned.
        /// </summary>
        [XmlElement("MinimimWeightPoint")]
        public List<MinimumWeightMeasurement> Points { get; set; }

        #endregion Properties
    }

    public class MinimumWeightMeasurement
    {
        #region Properties

        public int RangeNumber { get; set; }

        public NumberDisplay Accuracy { get; set; }

        public NumberDisplay SafetyFactor { get; set; }

        public NumberDisplay AsFound { get; set; }

        public NumberDisplay AsLeft { get; set; }

        #region Constructors

        public MinimumWeightMeasurement()
        {
            Accuracy = new NumberDisplay();

            SafetyFactor = new NumberDisplay();
        }

        #endregion Constructors

        #endregion Properties
    }
}
