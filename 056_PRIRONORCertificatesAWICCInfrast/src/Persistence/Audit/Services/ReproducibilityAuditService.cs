/*
 * Maintains the dynamic reproducibility audit inside each stored certificate. Both update methods
 * take the same path for every registered resolver, in parallel. EnsureCertificateCreated loads or
 * creates the certificate and adds a setup entry for the test identified by article, conveyor,
 * lane and stage. DoUpdateAudit merges the indications into that entry's readings, and the
 * resolver then saves the certificate. The method selection repository is read only when a new
 * setup entry is created, to fill its source, while AuditRecordExists reads from the first
 * resolver alone.
 */
using NorreRo.Common.Domain.Extensions;
using Castle.Core.Internal;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.DynamicTests;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Services;

internal class ReproducibilityAuditService : IReproducibilityAuditService
{
    private readonly IStorageRegistry _storageRegistry;
    private readonly IEntityRepository<MethodSelectionEssence> _methodSelectionRepository;

    public ReproducibilityAuditService(
        IStorageRegistry storageRegistry,
        IEntityRepository<MethodSelectionEssence> methodSelectionRepository)
    {
        _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
    }

    /// <summary>
    /// Wraps the single confirmed indication in a list so it goes through the same merge as a
    /// restart.
    /// </summary>
    public async Task UpdateReproducibilityAuditOnConfirmedValuechanged(CertificateTestIdDto certificateTestId, DynamicReproducibilityAuditIndicationDto testIndication, CancellationToken cancellationToken)
    {
        if (certificateTestId is null)
        {
            throw new ArgumentNullException(nameof(certificateTestId));
        }

        if (testIndication is null)
        {
            throw new ArgumentNullException(nameof(testIndication));
        }

        await Task.WhenAll(
            _storageRegistry.GetRegisteredResolvers<AwiccCertificate>().Select(
                async resolver =>
                {
                    AwiccCertificate c = await EnsureCertificateCreated(certificateTestId, resolver, cancellationToken).ConfigureAwait(false);
                    DoUpdateAudit(new List<DynamicReproducibilityAuditIndicationDto> { testIndication }, certificateTestId, c);
                    await resolver.Set(c, cancellationToken).ConfigureAwait(false);
                })).ConfigureAwait(false);
    }

    /// <summary>
    /// certificateTestId is not checked here; a null value is rejected only inside
    /// EnsureCertificateCreated, once per resolver.
    /// </summary>
    public async Task UpdateReproducibilityAuditOnRestart(CertificateTestIdDto certificateTestId, IEnumerable<DynamicReproducibilityAuditIndicationDto> indications, CancellationToken cancellationToken)
    {
        if (indications is null)
        {
            throw new ArgumentNullException(nameof(indications));
        }

        await Task.WhenAll(
            _storageRegistry.GetRegisteredResolvers<AwiccCertificate>().Select(
                async resolver =>
                {
                    AwiccCertificate c = await EnsureCertificateCreated(certificateTestId, resolver, cancellationToken).ConfigureAwait(false);
                    DoUpdateAudit(indications, certificateTestId, c);
                    // Saving happens after the merge because EnsureCertificateCreated itself never
                    // writes to storage.
                    await resolver.Set(c, cancellationToken).ConfigureAwait(false);
                })).ConfigureAwait(false);
    }

    /// <summary>
    /// First is expected to succeed because EnsureCertificateCreated has just ensured a setup with
    /// these same four keys, so the keys here must stay identical to the ones used there.
    /// </summary>
    private static void DoUpdateAudit(IEnumerable<DynamicReproducibilityAuditIndicationDto> items, CertificateTestIdDto testId, AwiccCertificate cert)
    {
        DynamicReproducibilityTestAudit test = cert.TestExecution.DynamicReproducibility.First(c => c.Setup.ArticleId == testId.ArticleId && c.Setup.ConveyorNumber == testId.ConveyorNumber && c.Setup.LaneNumber == testId.LaneNumber && c.Setup.Stage == testId.Stage);

        items.ForEach(c =>
        {
            // Example: readings exist at positions 1 and 2, and indications arrive for 2 and 3.
            // Position 2's current values are pushed into its Tracking and overwritten in place,
            // so the lookup below finds it and nothing is added. Position 3 gets a new item, which
            // is appended.
            IndicationAuditItem e = CreateOrUpdateReading(test.Readings, c);
            if (test.Readings.FirstOrDefault(x => x.Position == c.Position) is null)
            {
                test.Readings.Add(e);
            }
        });
    }

    /// <summary>
    /// Returns the existing reading for the position after archiving its old values, or a fresh
    /// item that the caller must add; a null collection is treated as having no match.
    /// </summary>
    private static IndicationAuditItem CreateOrUpdateReading(IEnumerable<IndicationAuditItem> auditItems, DynamicReproducibilityAuditIndicationDto item)
    {
        IndicationAuditItem found = auditItems?.FirstOrDefault(c => c.Position == item.Position);
        // The snapshot is taken before the fields below are overwritten, so Tracking records the
        // previous values and not the new ones.
        found?.Tracking.Add(found.MapToHistorical());
        found ??= new IndicationAuditItem();

        found.Position = item.Position;
        found.Value = item.Value;
        found.RangeNumber = item.RangeNo;
        found.Reason = item.Reason;
        found.ConfirmTime = item.TimeStamp;

        return found;
    }

    private async Task<AwiccCertificate> EnsureCertificateCreated(CertificateTestIdDto certificateTestId, IModelStorageResolver<AwiccCertificate> storageResolver, CancellationToken cancellationToken)
    {
        if (certificateTestId is null)
        {
            throw new ArgumentNullException(nameof(certificateTestId));
        }

        if (storageResolver is null)
        {
            throw new ArgumentNullException(nameof(storageResolver));
        }

        // A store with no certificate yields a new one, and a missing TestExecution or list is
        // filled in, so DoUpdateAudit always has a collection to search.
        AwiccCertificate cert = await storageResolver.Get(cancellationToken).ConfigureAwait(false) ?? new AwiccCertificate();
        cert.TestExecution ??= new TestExecution();
        cert.TestExecution.DynamicReproducibility ??= new List<DynamicReproducibilityTestAudit>();

        // We already created audit for this test
        if (cert.TestExecution.DynamicReproducibility.Any(c => c.Setup.Stage == certificateTestId.Stage && c.Setup.ConveyorNumber == certificateTestId.ConveyorNumber && c.Setup.LaneNumber == certificateTestId.LaneNumber && c.Setup.ArticleId == certificateTestId.ArticleId))
        {
            // we don't need to to anything.
            return cert;
        }

        // The return value of TryGetFromRepository is ignored. When no method selection is stored,
        // the setup is created without a source.
        await _methodSelectionRepository.TryGetFromRepository(out MethodSelectionEssence methodSelection, cancellationToken).ConfigureAwait(false);
        // The list is replaced by a copy holding the new entry; nothing is persisted here, because
        // the caller's resolver.Set does that.
        var reproducibilityAudits = new List<DynamicReproducibilityTestAudit>(cert.TestExecution.DynamicReproducibility)
        {
            new DynamicReproducibilityTestAudit
            {
                Setup = new DynamicReproducibilitySetup
                {
                    Source = methodSelection is null ? null : methodSelection.TestMethods.IndicationCollectMethod.Value.Name,
                    ArticleId = certificateTestId.ArticleId,
                    ConveyorNumber = certificateTestId.ConveyorNumber,
                    LaneNumber = certificateTestId.LaneNumber,
                    Stage = certificateTestId.Stage
                }
            }
        };
        cert.TestExecution.DynamicReproducibility = reproducibilityAudits;

        return cert;
    }

    /// <summary>
    /// Checks only the first registered resolver and blocks on its Get. A missing certificate,
    /// TestExecution or reproducibility list counts as no record, and a match needs all four keys.
    /// </summary>
    public bool AuditRecordExists(string articleId, int laneNumber, int conveyorNumber, string stage)
    {
        var r = _storageRegistry.GetRegisteredResolvers<AwiccCertificate>();
        var c = r.FirstOrDefault();
        AwiccCertificate cert = c.Get(CancellationToken.None).GetAwaiter().GetResult();

        if (cert == null)
        {
            return false;
        }

        if (cert.TestExecution == null)
        {
            return false;
        }

        if (cert.TestExecution.DynamicReproducibility is null)
        {
            return false;
        }

        return cert.TestExecution.DynamicReproducibility.Any(c =>
            c.Setup.LaneNumber == laneNumber &&
            c.Setup.ArticleId == articleId &&
            c.Setup.ConveyorNumber == conveyorNumber &&
            c.Setup.Stage == stage);
    }
}
