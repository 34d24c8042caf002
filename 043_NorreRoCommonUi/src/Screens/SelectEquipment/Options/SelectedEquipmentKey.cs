/*
 * Identifies selected equipment by id, in-use flag and imported flag.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.Options
{
    /// <summary>
    /// Record equality compares all three values, so keys differing only by a flag are distinct.
    /// </summary>
    public record SelectedEquipmentKey(
        long Id,
        bool IsInUse,
        bool IsImported
        );
}
