/*
 * Marks whether an uncertainty is given as an absolute or a relative value.
 */
namespace PRIRONOR.ISFS.Reporting.Graphs
{
    public enum UncertaintyType
    {
        Absolute,
        Relative
    }
}
