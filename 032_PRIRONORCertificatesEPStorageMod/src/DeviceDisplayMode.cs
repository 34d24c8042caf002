/*
 * Device display mode; Normal is 0, the default.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models;

public enum DeviceDisplayMode {
    Normal,
    HighRes,
    ChangeOver
}
