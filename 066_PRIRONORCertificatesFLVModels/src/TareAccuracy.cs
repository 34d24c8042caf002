/*
 * One tare accuracy entry with matching manual and preset halves, each holding a method, MPE,
 * applied weight, indication, delta, error, a checked flag and a nullable result. OrderId places
 * the entry in OtherTests.TareAccuracies, and ClearTest empties both halves in place.
 */
using PRIRONOR.Certificates.Common.Models;
using System;

namespace PRIRONOR.Certificates.FLV.Models {

    [Serializable]
    public class TareAccuracy {

        /// <summary>
        /// Not touched by ClearTest, so a cleared entry keeps its position in the owning list.
        /// </summary>
        public int OrderId { get; set; }

        public FlvTestMethod? ManualTareMethod { get; set; }

        public FlvTestMethod? PresetTareMethod { get; set; }

        public NumberDisplay ManualTareMPE { get; set; }

        public NumberDisplay PresetTareMPE { get; set; }

        public NumberDisplay ManualTareWeightApplied { get; set; }

        public NumberDisplay PresetTareWeightApplied { get; set; }

        public NumberDisplay ManualTareIndication { get; set; }

        public NumberDisplay PresetTareIndication { get; set; }

        public NumberDisplay ManualTareDelta { get; set; }

        public NumberDisplay PresetTareDelta { get; set; }

        public bool ManualTareChecked { get; set; }

        public IndicationResult? ManualTareResult { get; set; }

        public bool PresetTareChecked { get; set; }

        public IndicationResult? PresetTareResult { get; set; }

        public NumberDisplay ManualTareError { get; set; }

        public NumberDisplay PresetTareError { get; set; }
        /// <summary>
        /// Resets each manual field, then the same set for preset; the checked flags, plain bools,
        /// go back to false and every other field becomes null.
        /// </summary>
        public void ClearTest()
        {
            ManualTareMethod = null;
            ManualTareMPE = null;
            ManualTareChecked = false;
            ManualTareResult = null;
            ManualTareError = null;
            ManualTareDelta = null;
            ManualTareIndication = null;
            ManualTareWeightApplied = null;

            PresetTareMethod = null;
            PresetTareMPE = null;
            PresetTareChecked = false;
            PresetTareResult = null;
            PresetTareError = null;
            PresetTareDelta = null;
            PresetTareIndication = null;
            PresetTareWeightApplied = null;


        }
    }
}
