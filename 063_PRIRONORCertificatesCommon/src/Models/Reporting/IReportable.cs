/*
 * Turns a string value into a ReportingItemDefinition for reporting.
 */
namespace PRIRONOR.Certificates.Common.Models.Reporting
{
public interface IReportable
{
	ReportingItemDefinition ToReportingItemDefinition(string value);
}
}
