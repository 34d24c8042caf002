/*
 * Distinguishes built-in from external adjustment; BuiltIn is 0, the default value.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models;

public enum AdjustmentType {
    BuiltIn,
    External
}
