/*
 * Position names, with None as 0, the default value.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

public enum Position {
    None,
    Front,
    Back,
    Left,
    Right
}
