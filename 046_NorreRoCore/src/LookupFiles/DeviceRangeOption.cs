/*
 * Chooses the finest or the coarsest device range, numbered zero and one.
 */
namespace NorreRo.Core.LookupFiles
{
    public enum DeviceRangeOption
    {
        FinestRange = 0,
        CoarsestRange = 1
    }
}
