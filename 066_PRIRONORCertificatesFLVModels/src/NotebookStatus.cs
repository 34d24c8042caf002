/*
 * Defines five named notebook states, held as integers 0 through 4 in declared order.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    public enum NotebookStatus
    {
        NewOneProvided,
        FullSoNewOneIssued,
        FullAndDidNotIssueNewOne,
        DidNotIssueNewOne,
        NotebookInGoodStanding
    }
}
