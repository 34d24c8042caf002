/*
 * Three-way answer choice; Yes is zero, so unset fields read Yes.
 */
namespace NorreRo.CLV.Models {
    public enum YesNoNAOptions {
        Yes,
            No,
            NA
    }
}
