/*
 * Answer set with Pending in place of NA; Yes is the default.
 */
namespace NorreRo.CLV.Models {
    public enum YesNoPending {
        Yes,
            No,
            Pending
    }
}
