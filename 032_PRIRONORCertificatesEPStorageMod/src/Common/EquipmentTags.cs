/*
 * Bit flags that combine; for example, Default | Imported is 5, and None is 0.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

[System.Flags]
public enum EquipmentTags {
    None = 0,
    Default = 1 << 0,
    Custom = 1 << 1,
    Imported = 1 << 2,

    Rounded = 1 << 3,

    Butkloss = 1 << 4
}
