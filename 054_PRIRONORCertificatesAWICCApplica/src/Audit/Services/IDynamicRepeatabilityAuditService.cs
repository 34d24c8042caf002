/*
 * Checks whether an audit record exists for article, lane, conveyor and stage.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services
{
	public interface IDynamicRepeatabilityAuditService
	{
		bool AuditRecordExists(string articleId, int laneNumber, int conveyorNumber, string stage);
	}
}
