/*
 * The three states a test can be in: finished, open or pending.
 */
namespace NorreRo.EP.Screens.ProgressSummary.ViewModel
{
    public enum TestStatus
    {
        Finished,
        Open,
        Pending
    }
}
