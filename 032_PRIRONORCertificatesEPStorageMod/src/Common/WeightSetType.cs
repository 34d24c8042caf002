/*
 * Weight set standard; Oiml is 0, the default.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

public enum WeightSetType {
    Oiml,
    Astm,
    Nist,
    OimlWeightBasket
}
