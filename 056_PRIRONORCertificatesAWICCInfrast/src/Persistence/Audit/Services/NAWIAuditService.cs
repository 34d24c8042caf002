/*
 * Keeps the NAWI control instrument section of the AwiccCertificate audit in step with confirmed
 * indication readings, writing to every resolver in the shared storage registry at once. Both
 * update methods load or create the record through EnsureCertificateCreated, which also fills in
 * an empty instrument section and a manual setup. They then merge readings by position through
 * DoUpdateAudit and write the record back. A reading at a known position is overwritten after its
 * old values are pushed onto its Tracking history, while a new position is appended. ClearAudit
 * drops the whole instrument section.
 */
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.Shared.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.NAWIControlInstrument;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Services
{
	public class NAWIAuditService : INAWIAuditService
	{
		private readonly IStorageRegistry _storageRegistry;

		public NAWIAuditService(IStorageRegistry storageRegistry)
		{
			_storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
		}

		/// <summary>
		/// Wraps the single indication in a list so it goes through the same merge as a restart
		/// batch.
		/// </summary>
		public async Task UpdateAuditOnConfirmedValuechanged(NAWIAuditIndicationDto indication, string articleId, CancellationToken cancellationToken)
		{
			if (indication == null)
			{
				throw new ArgumentNullException(nameof(indication));
			}

			await Task.WhenAll(_storageRegistry.GetRegisteredResolvers<AwiccCertificate>().Select(async resolver =>
			{
				AwiccCertificate cert = await EnsureCertificateCreated(resolver, articleId, cancellationToken).ConfigureAwait(false);

				DoUpdateAudit(new List<NAWIAuditIndicationDto> { indication }, cert);

				await resolver.Set(cert, cancellationToken).ConfigureAwait(false);
			})).ConfigureAwait(false);
		}

		/// <summary>
		/// Indications are merged in order, so two at the same position leave the later values
		/// current and the earlier ones in Tracking.
		/// </summary>
		public async Task UpdateAuditOnRestart(IEnumerable<NAWIAuditIndicationDto> indications, string articleId, CancellationToken cancellationToken)
		{
			if (indications == null)
			{
				throw new ArgumentNullException(nameof(indications));
			}

			await Task.WhenAll(_storageRegistry.GetRegisteredResolvers<AwiccCertificate>().Select(async resolver =>
			{
				AwiccCertificate cert = await EnsureCertificateCreated(resolver, articleId, cancellationToken).ConfigureAwait(false);

				DoUpdateAudit(indications, cert);

				await resolver.Set(cert, cancellationToken).ConfigureAwait(false);
			})).ConfigureAwait(false);
		}

		public async Task ClearAudit(CancellationToken cancellationToken)
		{
			await Task.WhenAll(_storageRegistry.GetRegisteredResolvers<AwiccCertificate>().Select(async resolver =>
			{
				if (resolver == null)
				{
					throw new ArgumentNullException(nameof(resolver));
				}

				AwiccCertificate cert = await resolver.Get(cancellationToken).ConfigureAwait(false);

				if (cert != null)
				{
					// Removes readings and setup together; the next update rebuilds both through
					// EnsureCertificateCreated.
					cert.NAWIControlInstrument = null;
				}

				await resolver.Set(cert, cancellationToken).ConfigureAwait(false);
			})).ConfigureAwait(false);
		}

		/// <summary>
		/// Depends on EnsureCertificateCreated having run first, since it dereferences
		/// NAWIControlInstrument without a check.
		/// </summary>
		private static void DoUpdateAudit(IEnumerable<NAWIAuditIndicationDto> items, AwiccCertificate cert)
		{
			items.ForEach(c =>
			{
				IndicationAuditItem reading = CreateOrUpdateReading(cert.NAWIControlInstrument.Readings, c);

				// An existing reading was already changed in place, so only an absent position is
				// appended; e.g. with positions 1 and 2 stored, an indication at 3 adds one item
				// and one at 2 adds none.
				if (!cert.NAWIControlInstrument.Readings.Any(x => x.Position == c.Position))
				{
					cert.NAWIControlInstrument.Readings.Add(reading);
				}
			});
		}

		private static IndicationAuditItem CreateOrUpdateReading(IEnumerable<IndicationAuditItem> auditItems, NAWIAuditIndicationDto item)
		{
			// If auditItems is null or has no item at this position, the item stays null and a
			// fresh one is built below.
			IndicationAuditItem indicationItem = auditItems?.FirstOrDefault(c => c.Position == item.Position);

			// prepopulating tracking with the current readings
			indicationItem?.Tracking.Add(indicationItem.MapToHistorical());

			if (indicationItem == null)
			{
				indicationItem = new IndicationAuditItem();
			}

			// The same field copy applies to new and existing items; RangeNo maps to RangeNumber
			// and TimeStamp to ConfirmTime.
			indicationItem.Position = item.Position;
			indicationItem.Value = item.Value;
			indicationItem.RangeNumber = item.RangeNo;
			indicationItem.Reason = item.Reason;
			indicationItem.ConfirmTime = item.TimeStamp;

			return indicationItem;
		}

		/// <summary>
		/// Returns the stored record or a new one, with the instrument section and its Setup never
		/// null; an existing Setup is kept, so articleId is used only when Setup is first created.
		/// </summary>
		private static async Task<AwiccCertificate> EnsureCertificateCreated(IModelStorageResolver<AwiccCertificate> storageResolver, string articleId, CancellationToken cancellationToken)
		{
			if (storageResolver == null)
			{
				throw new ArgumentNullException(nameof(storageResolver));
			}

			AwiccCertificate cert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
			if (cert == null)
			{
				cert = new AwiccCertificate();
			}

			if (cert.NAWIControlInstrument == null)
			{
				cert.NAWIControlInstrument = new NAWIControlInstrumentAudit();
			}
			if (cert.NAWIControlInstrument.Setup == null)
			{
				cert.NAWIControlInstrument.Setup = new NAWIControlInstrumentPreTestSetup
				{
					Source = IndicationCollectMethod.Manual.Name,
					ArticleId = articleId
				};
			}

			return cert;
		}
	}
}
