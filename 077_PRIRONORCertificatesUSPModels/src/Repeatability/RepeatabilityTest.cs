/*
 * Describes one repeatability test: its load, tare and Cmv, the readings taken, the standard
 * deviation and assessment figures, tare-vessel and balance-setting notes, and abort and
 * minimum-weight data. The constructor creates Readings, TestLoad and Cmv, while every other
 * reference property starts null and every bool starts false.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.USP.Models.Repeatability
{
    public class RepeatabilityTest
    {
        public RepeatabilityTest()
        {
            Readings = new List<RepeatabilityReading>();
            TestLoad = new NumberDisplay();
            Cmv = new NumberDisplay();
        }

        public int Order { get; set; }
        public NumberDisplay TestLoad { get; set; }
        public NumberDisplay Tare { get; set; }
        public NumberDisplay SmallestNetWeight { get; set; }
        public NumberDisplay Cmv { get; set; }

        /// <summary>
        /// Written to XML as a RepeatabilityReadings array rather than under the property name.
        /// </summary>
        [XmlArray("RepeatabilityReadings")]
        public List<RepeatabilityReading> Readings { get; set; }

        public NumberDisplay StandardDeviation { get; set; }

        /// <summary>
        /// TareVesselId and TareVesselDescription sit beside this flag; nothing here ties them to
        /// it or clears them when it is false.
        /// </summary>
        public bool TareVesselUsed { get; set; }
        public string TareVesselId { get; set; }
        public string TareVesselDescription { get; set; }
        public bool BalanceSettingsModified { get; set; }
        public string BalanceModifications { get; set; }
        /// <summary>
        /// Setting Is4dRule does not compute or create FourDComponent; the two are independent
        /// members.
        /// </summary>
        public bool Is4dRule { get; set; }
        public NumberDisplay FourDComponent { get; set; }
        public NumberDisplay AssessmentCalculation { get; set; }
        public NumberDisplay AssessmentCalculationPercentage { get; set; }
        public NumberDisplay AssessmentCalculationComponent { get; set; }
        public IndicationResult AssementResult { get; set; }
        public bool IsAborted { get; set; }

        public NumberDisplay MinimumWeight { get; set; }
    }
}
