/*
 * Bit flags; a weight can carry both, with WeightBasket | Verification being 3.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

using System;

[Flags]
public enum WeightTags {
    None = 0,
    WeightBasket = 1 << 0,

    Verification = 1 << 1
}
