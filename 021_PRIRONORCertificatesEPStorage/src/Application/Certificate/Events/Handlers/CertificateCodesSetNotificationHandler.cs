/*
 * Keeps the registered storage entries in step with a changed set of certificate codes. It diffs
 * the old codes against the new ones. For each added code it creates a certificate resolver and an
 * audit-log resolver, both seeded from the first registered model of that kind or from a blank
 * one, and registers them. For each removed code it deletes and unregisters the matching
 * resolvers, then removes the certificate's entry from the ARM service queue. A queue-removal
 * failure is logged rather than thrown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Core.Utils;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.Certificate.Events.Handlers;

public class CertificateCodesSetNotificationHandler : INotificationHandler<CertificateCodesSetEvent>
{
    private readonly IStorageRegistry _storageRegistry;
    private readonly ILogger _logger;
    private readonly IArmService _armService;
    private readonly IModelStorageResolverFactory _storageResolverFactory;

    public CertificateCodesSetNotificationHandler(IStorageRegistry storageRegistry, ILogger logger,
        IArmService armService, IModelStorageResolverFactory storageResolverFactory)
    {
        _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _armService = armService ?? throw new ArgumentNullException(nameof(armService));
        _storageResolverFactory = storageResolverFactory ??
                                  throw new ArgumentNullException(nameof(storageResolverFactory));
    }

    public async Task Handle(CertificateCodesSetEvent notification, CancellationToken cancellationToken)
    {
        if (notification == null)
        {
            throw new ArgumentNullException(nameof(notification));
        }

        // The first registered certificate model is the template for new codes. If no resolver is
        // registered, new entries start from a blank EpCertificate.
        var resolvers = _storageRegistry.GetRegisteredResolvers<EpCertificate>();
        var firstResolver = resolvers.FirstOrDefault();
        var currentModel = firstResolver != null
            ? await firstResolver.Get(cancellationToken).ConfigureAwait(false)
            : null;

        // Audit logs follow the same rule: the first registered log is the template, otherwise a
        // blank AuditLog is used.
        var auditResolvers = _storageRegistry.GetRegisteredResolvers<AuditLog>();
        var firstAuditResolver = auditResolvers.FirstOrDefault();
        var currentAuditLog = firstAuditResolver != null
            ? await firstAuditResolver.Get(cancellationToken).ConfigureAwait(false)
            : null;

        // Except gives set differences with duplicates removed, and both results are lazy, so they
        // are evaluated again on each enumeration. For OldCodes {EP, USP} and Codes {USP, JP},
        // codesToRemove is {EP} and newCodes is {JP}.
        var codesToRemove = notification.OldCodes.Except(notification.Codes);
        var newCodes = notification.Codes.Except(notification.OldCodes);
        // Resolvers for all new codes are created concurrently with Task.WhenAll, and each is
        // registered only after every creation has finished.
        foreach (var resolver in await Task.WhenAll(newCodes.Select(code =>
                                             {
                                                 // Each new code takes the template's Clone() result
                                                 // and then overwrites Code and CertificateId. With
                                                 // base "C-" and code "JP", the ID and the resolver
                                                 // key are both "C-JP".
                                                 var newModel = currentModel != null
                                                     ? currentModel.Clone()
                                                     : new EpCertificate();
                                                 newModel.Code = code;
                                                 newModel.CertificateId = $"{notification.CertificateIdBase}{code}";
                                                 return _storageResolverFactory.CreateResolver<EpCertificate>(
                                                     notification.CertificateIdBase + code, code, newModel,
                                                     cancellationToken);
                                             })).ConfigureAwait(false))
        {
            _storageRegistry.RegisterStorage(resolver);
        }

        // Audit entries use the same certificate ID, but their resolver key has an "_Audit"
        // suffix, for example "C-JP_Audit".
        foreach (var auditResolver in await Task.WhenAll(
                     newCodes.Select(code =>
                     {
                         var newModel = currentAuditLog != null
                             ? currentAuditLog.Clone()
                             : new AuditLog();
                         newModel.CertificateId = $"{notification.CertificateIdBase}{code}";
                         return _storageResolverFactory.CreateResolver<AuditLog>(
                             notification.CertificateIdBase + code + "_Audit", code, newModel,
                             cancellationToken);
                     })).ConfigureAwait(false))
        {
            _storageRegistry.RegisterStorage(auditResolver);
        }
        
        // Removal walks the resolver collections fetched at the start and matches each resolver by
        // the code it reports. Audit entries are handled before certificate entries.
        foreach (var auditResolver in auditResolvers)
        {
            if (codesToRemove.Contains(await auditResolver.GetCertificateCode(cancellationToken).ConfigureAwait(false)))
            {
                await auditResolver.Delete(cancellationToken).ConfigureAwait(false);
                _storageRegistry.UnregisterStorage(auditResolver);
            }
        }

        foreach (var resolver in resolvers)
        {
            if (codesToRemove.Contains(await resolver.GetCertificateCode(cancellationToken).ConfigureAwait(false)))
            {
                await resolver.Delete(cancellationToken).ConfigureAwait(false);
                _storageRegistry.UnregisterStorage(resolver);
                // The code is read from the resolver again, after deletion and unregistering, to
                // build the queue key.
                var code = await resolver.GetCertificateCode(cancellationToken).ConfigureAwait(false);
                // Any exception that escapes Retry.Do is logged and not rethrown, so the loop
                // continues with the remaining resolvers.
                try
                {
                    Retry.Do(() =>
                    {
                        _armService.DeleteServiceDocumentQueue(notification.CertificateIdBase + code);
                    });
                }
                catch (Exception e)
                {
                    _logger.Error("Error while deleting " + notification.CertificateIdBase + code + " from the queue.", e);
                }
            }
        }
    }
}
