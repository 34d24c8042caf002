/*
 * Queues suspend, cancel and complete requests for the current certificate with the ARM service
 * client, which is created once in the constructor and released on dispose. Each public operation
 * reads the certificate read model, looks for the registered storage resolver whose certificate
 * code matches, and calls SaveServiceDocumentQueueWithAlternateIdAsync only when one is found. The
 * three calls differ only in their two boolean arguments, and the complete call is also wrapped in
 * Retry.DoAsync. Failures from reading the read model stay in the returned Result, and a
 * successful path is reduced to Unit.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TD.Contracts.Clients;
using NorreRo.Core.Utils;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.WcfServices
{
    /// <summary>
    /// Certificate state service
    /// </summary>
    internal class CertificateStateService : ICertificateStateService, IDisposable
    {
        /// <summary>
        /// Set once Dispose has run, so that a second Dispose does not release the client again.
        /// </summary>
        private bool disposed = false;
        private readonly IServiceClientFactory<IArmService> _serviceClientFactory;
        private readonly IArmService _armService;
        private readonly IStorageRegistry _storageRegistry;
        private readonly ICertificateReadModelRepository _certData;

        /// <inheritdoc/>
        public CertificateStateService(IServiceClientFactory<IArmService> serviceClientFactory, IStorageRegistry storageRegistry, ICertificateReadModelRepository certData)
        {
            _serviceClientFactory = serviceClientFactory ?? throw new ArgumentNullException(nameof(serviceClientFactory));
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
            // The client is created here and kept for the instance's whole life, so the factory
            // must be checked for null first; it goes back to the factory only through Dispose.
            _armService = _serviceClientFactory.CreateClient();
            _certData = certData ?? throw new ArgumentNullException(nameof(certData));
        }

        /// <inheritdoc/>
        public async Task<Result<Unit, IValidationState>> SuspendCertificate(CancellationToken cancellationToken)
        {
            // Pure wraps the resolver, possibly null, in a successful Result, and TapIf runs the
            // queue call only for a non-null resolver. Without a matching resolver the operation
            // still succeeds without calling the service.
            return await ValidationStateBuilder.AsUnit(_certData.GetCertificateReadModel(cancellationToken)
                .Map(async cert => await ValidationStateBuilder.Pure(await GetStorageResolver(cert.CertificateCode, cancellationToken).ConfigureAwait(false)).TapIf(
                resolver => resolver != null,
                async resolver => await _armService.SaveServiceDocumentQueueWithAlternateIdAsync(
                    cert.Id,
                    await resolver.GetLocation(cancellationToken).ConfigureAwait(false),
                    false,
                    false,
                    cert.CertificateCode,
                    ServiceTools.AWICC,
                    cert.Device.Id,
                    null,
                    cert.ServiceProvider).ConfigureAwait(false)).ConfigureAwait(false))).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<Result<Unit, IValidationState>> CancelCertificate(CancellationToken cancellationToken)
        {
            // Like suspend, cancel skips the queue call when no registered storage matches the
            // certificate code.
            return await ValidationStateBuilder.AsUnit(_certData.GetCertificateReadModel(cancellationToken)
                .Map(async cert =>
                    {
                        var resolver = await GetStorageResolver(cert.CertificateCode, cancellationToken).ConfigureAwait(false);
                        return (cert, resolver);
                    })
                .Tap(async x =>
                {
                    // A null resolver is not an error: the step returns early and the overall
                    // Result stays successful.
                    if (x.resolver == null)
                    {
                        return;
                    }

                    await _armService.SaveServiceDocumentQueueWithAlternateIdAsync(
                        x.cert.Id,
                        await x.resolver.GetLocation(cancellationToken).ConfigureAwait(false),
                        false,
                        true,
                        x.cert.CertificateCode,
                        ServiceTools.AWICC,
                        x.cert.Device.Id,
                        null,
                        x.cert.ServiceProvider).ConfigureAwait(false);
                })).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<Result<Unit, IValidationState>> CompleteCertificate(CancellationToken cancellationToken)
        {
            return await ValidationStateBuilder.AsUnit(_certData.GetCertificateReadModel(cancellationToken)
                .Map(async cert =>
                {
                    var resolver = await GetStorageResolver(cert.CertificateCode, cancellationToken).ConfigureAwait(false);
                    return (cert, resolver);
                })
                .Tap(async x =>
                {
                    if (x.resolver == null)
                    {
                        return;
                    }

                    // Only this operation goes through Retry.DoAsync, with
                    // Retry.DefaultRetryInterval and a count of 3. Both the location lookup and
                    // the service call sit inside the delegate, so each attempt repeats both.
                    await Retry.DoAsync(async () =>
                    {
                        await _armService.SaveServiceDocumentQueueWithAlternateIdAsync(
                            x.cert.Id,
                            await x.resolver.GetLocation(cancellationToken).ConfigureAwait(false),
                            true,
                            false,
                            x.cert.CertificateCode,
                            ServiceTools.AWICC,
                            x.cert.Device.Id,
                            null,
                            x.cert.ServiceProvider).ConfigureAwait(false);
                    }, Retry.DefaultRetryInterval, 3).ConfigureAwait(false);
                })).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the first registered resolver whose certificate code equals certCode under
        /// ordinary string equality, or null when none matches, including when the registry has
        /// none.
        /// </summary>
        private async Task<IModelStorageResolver<AWICC.Persistence.Models.Certificate.CertificateDataModel>> GetStorageResolver(string certCode, CancellationToken cancellationToken)
        {
            var resolvers = _storageRegistry.GetRegisteredResolvers<AWICC.Persistence.Models.Certificate.CertificateDataModel>();

            foreach (IModelStorageResolver<AWICC.Persistence.Models.Certificate.CertificateDataModel> resolver in resolvers)
            {
                // Resolvers are awaited one at a time in the registry's order, and the loop stops
                // at the first match, so later resolvers are never queried.
                if (await resolver.GetCertificateCode(cancellationToken).ConfigureAwait(false) == certCode)
                {
                    return resolver;
                }
            }

            return null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // The client is released only on an explicit Dispose (disposing true) and only
                    // the first time.
                    _serviceClientFactory.ReleaseClient(_armService);
                }
            }

            // Set even when disposing is false, so later calls skip the release.
            disposed = true;
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
