/*
 * Unit system of weights; Metric is 0, the default.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

public enum WeightSystem {
    Metric,
    Avoirdupois
}
