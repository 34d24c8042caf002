/*
 * Two-way answer; Yes is zero, so a default-initialized value reads Yes.
 */
namespace NorreRo.CLV.Models {
    public enum YesNoOptions {
        Yes,
        No
    }
}
