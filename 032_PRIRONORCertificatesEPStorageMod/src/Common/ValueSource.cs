/*
 * Origin of a value; ManualInput is 0, the default.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

public enum ValueSource {
    ManualInput,
    DirectConn,
    Import,

    User,

    Device,

    Mixed,

    Operator,

    Meter,

    Printer,

    Edited,

    Auto
}
