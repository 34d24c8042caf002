/*
 * Serializable specification for an error-of-indication and strain test, holding a flag for
 * whether to run the strain test, expected point counts, and three lists of load specification
 * points. The lists use the nested types of FLVSpecificationData, one for increasing and
 * decreasing points and another for strain loads.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.FLV.Specification
{
    [System.Serializable()]
    public class EoiStrainTest
    {
        /// <summary>
        /// Starts every list empty rather than null, so callers can add points right away.
        /// </summary>
        public EoiStrainTest()
        {
            ErrorOfIndicationIncreasingPoints = new List<FLVSpecificationData.TestLoadSpecificationData>();
            ErrorOfIndicationDecreasingPoints = new List<FLVSpecificationData.TestLoadSpecificationData>();
            StrainLoadPoints = new List<FLVSpecificationData.StrainLoadSpecificationData>();
        }

        public bool PerformStrainTest { get; set; }
        /// <summary>
        /// These counts are separate integers: nothing here keeps them equal to the list lengths.
        /// </summary>
        public int NumberOfIncreasingPoints { get; set; }
        public int NumberOfDecreasingPoints { get; set; }
        public int NumberOfStrainTestLoadPoints { get; set; }
        public List<FLVSpecificationData.TestLoadSpecificationData> ErrorOfIndicationIncreasingPoints { get; set; }
        public List<FLVSpecificationData.TestLoadSpecificationData> ErrorOfIndicationDecreasingPoints { get; set; }
        public List<FLVSpecificationData.StrainLoadSpecificationData> StrainLoadPoints { get; set; }
    }
}
