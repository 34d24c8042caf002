/*
 * Checks whether an audit record exists for one article id.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services
{
	public interface ITestLoadCalibrationAuditService
	{
		bool AuditRecordExists(string articleId);
	}
}
