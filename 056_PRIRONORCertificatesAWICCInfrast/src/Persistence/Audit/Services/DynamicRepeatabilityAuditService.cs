/*
 * Answers whether the audit already holds a dynamic repeatability entry for a given article, lane,
 * conveyor and stage. It reads only the first resolver in the shared storage registry, blocking
 * until its record loads. A missing record, test execution or repeatability list counts as no
 * entry.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests;
using PRIRONOR.Certificates.Shared.Infrastructure;
using System;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Services
{
	internal class DynamicRepeatabilityAuditService : IDynamicRepeatabilityAuditService
	{
		private readonly IStorageRegistry _storageRegistry;

		public DynamicRepeatabilityAuditService(IStorageRegistry storageRegistry)
		{
			_storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
		}

		public bool AuditRecordExists(string articleId, int laneNumber, int conveyorNumber, string stage)
		{
			AwiccCertificate audit = _storageRegistry.GetRegisteredResolvers<AwiccCertificate>().FirstOrDefault().Get(CancellationToken.None).GetAwaiter().GetResult();
			if (audit == null)
			{
				return false;
			}
			if (audit.TestExecution == null)
			{
				return false;
			}

			if (audit.TestExecution.DynamicRepeatability == null)
			{
				return false;
			}

			// All four setup fields must match; ArticleId and Stage use string ==, which is an
			// ordinal, case-sensitive comparison.
			return audit.TestExecution.DynamicRepeatability.Any(c => c.Setup.LaneNumber == laneNumber && c.Setup.ArticleId == articleId && c.Setup.ConveyorNumber == conveyorNumber && c.Setup.Stage == stage);
		}
	}
}
