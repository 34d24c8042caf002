/*
 * Flag bits for a single weight. None is zero and WeightBasket is the only bit.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets
{
    using System;

    [Flags]
    public enum WeightTags
    {
        None = 0x0,
        WeightBasket = 0x1
    }
}
