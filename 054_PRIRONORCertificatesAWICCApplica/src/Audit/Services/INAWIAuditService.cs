/*
 * Updates NAWI audit data per article, either from a batch of indications on restart or from one
 * indication when a confirmed value changes, and clears the audit.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services
{
	public interface INAWIAuditService
	{
		Task UpdateAuditOnRestart(IEnumerable<NAWIAuditIndicationDto> indications, string articleId, CancellationToken cancellationToken);
		Task UpdateAuditOnConfirmedValuechanged(NAWIAuditIndicationDto indication, string articleId, CancellationToken cancellationToken);

		Task ClearAudit(CancellationToken cancellationToken);
	}
}
