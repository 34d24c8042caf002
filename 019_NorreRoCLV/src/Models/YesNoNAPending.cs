/*
 * Answer set that adds Pending after NA; Yes is zero and the default.
 */
namespace NorreRo.CLV.Models {
    public enum YesNoNAPending {
        Yes,
            No,
            NA,
            Pending
    }
}
