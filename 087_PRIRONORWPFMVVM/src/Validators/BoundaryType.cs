/*
 * Whether a range endpoint is excluded (open) or included (closed).
 */
namespace PRIRONOR.WPF.MVVM.Validators
{
    public enum BoundaryType
    {
        Open,
        Closed,
    }
}
