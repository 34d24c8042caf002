/*
 * Holds the results of seven additional test procedures as nullable values and derives an overall
 * pass flag from them. Only the seven results are written by XML serialization.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.ALROLIA.Models
{
    [Serializable]
    public class AdditionalTestProceduresRun
    {
        [XmlIgnore]
        public bool Passed
        {
            get
            {
                // A result counts only when it has a value other than Fail, so an unset result
                // fails the run just as Fail does; six non-Fail results with ZeroSetting still
                // null give false.
                return VisualInspection.HasValue && VisualInspection != GeneralTestResult.Fail &&
                       Discrimation.HasValue && Discrimation != GeneralTestResult.Fail &&
                       TareSettings.HasValue && TareSettings != GeneralTestResult.Fail &&
                       Blanking.HasValue && Blanking != GeneralTestResult.Fail &&
                       Price.HasValue && Price != GeneralTestResult.Fail &&
                       Auxillary.HasValue && Auxillary != GeneralTestResult.Fail &&
                       ZeroSetting.HasValue && ZeroSetting != GeneralTestResult.Fail;
            }
        }

        public GeneralTestResult? VisualInspection { set; get; }

        public GeneralTestResult? Discrimation { set; get; }

        public GeneralTestResult? TareSettings { set; get; }

        public GeneralTestResult? Blanking { set; get; }

        public GeneralTestResult? Price { set; get; }

        public GeneralTestResult? Auxillary { set; get; }

        public GeneralTestResult? ZeroSetting { set; get; }
    }
}
