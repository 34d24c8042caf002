/*
 * A single weight in a set. It adds tolerance, uncertainty, a description and tags to the
 * inherited reference data.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets
{
    using System;

    [Serializable]
    public class WeightSetItemStorage : WeightReference
    {
        public decimal ToleranceInGrams { get; set; }
        public decimal UncertaintyInGrams { get; set; }
        public string? Desc { get; set; }
        public WeightTags Tags { get; set; }        
    }
}
