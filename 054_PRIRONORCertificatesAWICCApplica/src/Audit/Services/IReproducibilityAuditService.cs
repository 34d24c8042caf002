/*
 * Declares reproducibility audit operations. The existence check is keyed by article, lane,
 * conveyor and stage; updates are keyed by a certificate test id. Updates take either all
 * indications on restart or one indication when a confirmed value changes.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services
{
	public interface IReproducibilityAuditService
	{
		bool AuditRecordExists(string articleId, int laneNumber, int conveyorNumber, string stage);
		Task UpdateReproducibilityAuditOnRestart(CertificateTestIdDto certificateTestId, IEnumerable<DynamicReproducibilityAuditIndicationDto> indications, CancellationToken cancellationToken);
		Task UpdateReproducibilityAuditOnConfirmedValuechanged(CertificateTestIdDto certificateTestId, DynamicReproducibilityAuditIndicationDto testIndication, CancellationToken cancellationToken);
	}
}
