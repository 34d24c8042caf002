/*
 * Two-state condition rating; Good is zero, so a default-initialized value reads Good.
 */
namespace NorreRo.CLV.Models {
    public enum TransitionsConditionOptions {
        Good,
        NeedsAdjusting
    }
}
