/*
 * Read-only report settings for a service provider: the title and four report address lines, the
 * ISO 9001 and ISO 17025 flags with the 9001 year, the company and its service address, and the
 * date, time and combined format strings.
 */
namespace PRIRONOR.Certificates.Common.Models.FsmSettings
{
	public interface IServiceProviderReportSettings
	{
		string Title { get; }
		string ReportAddress1 { get; }
		string ReportAddress2 { get; }
		string ReportAddress3 { get; }
		string ReportAddress4 { get; }
		bool ISO9001 { get; }
		string ISO9001Year { get; }
		bool ISO17025 { get; }
		string Company { get; }
		string ServiceAddress1 { get; }
		string ServiceAddress2 { get; }
		string ServiceAddress3 { get; }
		string ServiceAddress4 { get; }
		string DateTimeFormat { get; }
		string DateFormat { get; }
		string TimeFormat { get; }
	}
}
