/*
 * Tells whether a test load calibration audit entry exists for an article, reading the certificate
 * synchronously from the first registered storage resolver only.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests;
using PRIRONOR.Certificates.Shared.Infrastructure;
using System;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Services;

internal class TestLoadCalibrationAuditService : ITestLoadCalibrationAuditService
{
    private readonly IStorageRegistry _storageRegistry;

    public TestLoadCalibrationAuditService(IStorageRegistry storageRegistry)
    {
        _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
    }

    public bool AuditRecordExists(string articleId)
    {
        var r = _storageRegistry.GetRegisteredResolvers<AwiccCertificate>();
        var c = r.FirstOrDefault();
        AwiccCertificate cert = c.Get(CancellationToken.None).GetAwaiter().GetResult();

        // The null-conditional chain turns a missing certificate, TestExecution or calibration
        // list into false.
        if (cert?.TestExecution?.TestLoadCalibration == null)
        {
            return false;
        }

        // ArticleId is the only key, the same one the calibration event handler uses when it
        // creates entries.
        return cert.TestExecution.TestLoadCalibration.Any(c => c.Setup.ArticleId == articleId);
    }
}
