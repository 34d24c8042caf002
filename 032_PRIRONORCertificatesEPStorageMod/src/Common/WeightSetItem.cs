/*
 * One weight of a set: a WeightReference plus tolerance and uncertainty in grams, a description
 * and WeightTags flags.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

using System;

[Serializable]
public class WeightSetItem : WeightReference {

    #region Simple Properties

    public decimal ToleranceInGrams { get; set; }

    public decimal UncertaintyInGrams { get; set; }

    public string Desc { get; set; }

    public WeightTags Tags { get; set; }

    #endregion

}
