/*
 * Source of a test; Spec is 0, the default.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

public enum TestSource {
    Spec,
    Import,
    AsFound,
    Manual
}
