/*
 * Checks for an audit record by lane, conveyor and stage.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services
{
	public interface IStaticEccentricityAuditService
	{
		bool AuditRecordExists(int laneNumber, int conveyorNumber, string stage);
	}
}
