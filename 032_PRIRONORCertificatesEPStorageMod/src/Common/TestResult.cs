/*
 * Outcome of a test; NA is 0 and the default, followed by Failed, Warning and Passed in numeric
 * order.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

public enum TestResult {
    NA,
    Failed,
    Warning,
    Passed
}
