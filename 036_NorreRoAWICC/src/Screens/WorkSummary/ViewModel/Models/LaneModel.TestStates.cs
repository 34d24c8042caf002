/*
 * Enumerates static test statuses and lane test states, the latter listed from static testing
 * through to done.
 */
namespace NorreRo.AWICC.Screens.WorkSummary.ViewModel.Models
{
    public enum StaticTestStatus
    {
        Pending,

        External,

        Done
    }

    public enum LaneTestState
    {
        Static,

        DynamicCalibration,

        Dynamic,

        Done
    }
}
