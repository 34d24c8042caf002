/*
 * Three read-only flags for Pharma, EP and USP settings.
 */
namespace NorreRo.Core.Models
{
    public interface IReportAssignmentSettings
    {
        bool IsPharmaEnabled { get; }
        bool IsEpEnabled { get; }
        bool IsUspEnabled { get; }
    }
}
