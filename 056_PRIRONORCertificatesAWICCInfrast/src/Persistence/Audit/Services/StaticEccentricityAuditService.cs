/*
 * Answers whether a static eccentricity audit entry exists for a lane, conveyor and stage, by
 * reading the certificate from the first registered storage resolver and blocking until it loads.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.StaticTests;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using System;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Services;

internal class StaticEccentricityAuditService : IStaticEccentricityAuditService
{
    private readonly IStorageRegistry _storageRegistry;

    public StaticEccentricityAuditService(IStorageRegistry storageRegistry)
    {
        _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
    }

    /// <summary>
    /// A missing certificate, TestExecution or StaticEccentricity list returns false. No article is
    /// part of the key, so an entry for any article with a matching lane, conveyor and stage
    /// counts.
    /// </summary>
    public bool AuditRecordExists(int laneNumber, int conveyorNumber, string stage)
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

        if (cert.TestExecution.StaticEccentricity is null)
        {
            return false;
        }

        return cert.TestExecution.StaticEccentricity.Any(c =>
            c.Setup.LaneNumber == laneNumber &&
            c.Setup.ConveyorNumber == conveyorNumber &&
            c.Setup.Stage == stage);
    }
}
