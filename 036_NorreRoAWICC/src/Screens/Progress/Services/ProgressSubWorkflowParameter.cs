/*
 * Immutable record holding the stage, article, lane and conveyor that a progress sub-workflow
 * opens for.
 */
namespace NorreRo.AWICC.Screens.Progress.Services
{
    public sealed record class ProgressSubWorkflowParameter( 
        string Stage,
        string ArticleId,
        int LaneNumber,
        int ConveyorNumber);
}
