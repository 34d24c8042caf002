/*
 * Files the current certificate with the ARM service, marking it completed, cancelled or
 * suspended. The three public operations share one path: load the certificate from the repository,
 * pick the registered storage resolver whose certificate code matches, then send one save request
 * with that storage's location under retry. A repository failure skips the later steps, and a
 * missing resolver ends in a validation error instead of a service call. One ARM client is created
 * in the constructor, shared by every save, and handed back to the factory on dispose.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.Certificate.Services;
using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Core.Utils;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Infrastructure;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.External.Certificate
{
    public class CertificateStateService
        : ICertificateStateService
        , IService
        , System.IDisposable
    {
        private readonly IServiceClientFactory<IArmService> _serviceClientFactory;
        private readonly IArmService _armService;
        private readonly IStorageRegistry _storageRegistry;
        /// <summary>
        /// GetAsync takes no id, so the repository decides which certificate is current.
        /// </summary>
        private readonly ICertificateRepository _certData;

        /// <summary>
        /// Stops the client from being released twice when Dispose is called repeatedly.
        /// </summary>
        private bool _disposed = false;

        public CertificateStateService(IServiceClientFactory<IArmService> serviceClientFactory, IStorageRegistry storageRegistry, ICertificateRepository certData)
        {
            _serviceClientFactory = serviceClientFactory ?? throw new ArgumentNullException(nameof(serviceClientFactory));
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
            // Created after the factory null check so there is a factory to call; this same client
            // instance is released in Dispose(bool).
            _armService = _serviceClientFactory.CreateClient();
            _certData = certData ?? throw new ArgumentNullException(nameof(certData));
        }

        public async Task<Result<Unit, IValidationState>> CancelCertificate(CancellationToken cancellationToken)
            => await SaveCertificateDocument(false, cancellationToken).ConfigureAwait(false);

        public async Task<Result<Unit, IValidationState>> CompleteCertificate(CancellationToken cancellationToken)
            => await SaveCertificateDocument(true, cancellationToken).ConfigureAwait(false);

        public async Task<Result<Unit, IValidationState>> SuspendCertificate(CancellationToken cancellationToken)
            => await SaveCertificateDocument(null, cancellationToken).ConfigureAwait(false);

        /// <summary>
        /// The tuple carries the loaded certificate and its resolver, which may be null; Item2 is
        /// that resolver. A failed GetAsync result skips both Map and Bind.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> SaveCertificateDocument(bool? completed, CancellationToken cancellationToken)
            => await _certData.GetAsync(cancellationToken)
                .Map(async cert => (cert, await GetStorageResolver(cert.CertificateCode, cancellationToken).ConfigureAwait(false)))
                .Bind(x => SaveCertificateDocument(completed, x.cert, x.Item2, cancellationToken))
                .ConfigureAwait(false);

        private async Task<Result<Unit, IValidationState>> SaveCertificateDocument(bool? completed, BurCalCertCertificateAggregate certificate, IModelStorageResolver<CertificateDataModel> resolver, CancellationToken cancellationToken)
        {
            // No registered storage matches the certificate's code, so there is no file to file.
            if (resolver == null)
            {
                return ValidationStateBuilder.Zero().AppendError(ValidationError.Error(null, CertificateErrors.GetIncorrectCertificateCode(certificate.Id.Value)));
            }

            // The location is awaited inside the action, so each attempt fetches it again. The
            // attempt is repeated on error up to three more times at the default interval.
            await Retry.DoAsync(
                action: async () =>
                {
                    await _armService.SaveServiceDocumentQueueWithDevicesAndAlternateIdAsync(
                        certificate.Id.Value,
                        await resolver.GetLocation(cancellationToken).ConfigureAwait(false),
                        completed.GetValueOrDefault(),
                        completed.HasValue && !completed.GetValueOrDefault(),
                        certificate.CertificateCode,
                        ServiceTools.LAB,
                        certificate.Device.Id.Value,
                        null,
                        null,
                        certificate.ServiceProvider)
                        .ConfigureAwait(false);
                },
                interval: Retry.DefaultRetryInterval,
                onErrorMaxRetries: 3)
                .ConfigureAwait(false);

            // Reached only once Retry.DoAsync has finished without throwing, and it yields a
            // success carrying no value.
            return ValidationStateBuilder.Pure();
        }

        private async Task<PRIRONOR.Certificates.Shared.Infrastructure.IModelStorageResolver<CertificateDataModel>> GetStorageResolver(string certCode, CancellationToken cancellationToken)
        {
            // Resolvers are checked in the order the registry returns them, one awaited code
            // lookup at a time.
            var resolvers = _storageRegistry.GetRegisteredResolvers<CertificateDataModel>();
            foreach (var resolver in resolvers)
            {
                // Exact string equality, so the first resolver whose code matches wins and later
                // duplicates are ignored.
                if (await resolver.GetCertificateCode(cancellationToken).ConfigureAwait(false) == certCode)
                {
                    return resolver;
                }
            }

            // Null when no registered resolver reports the certificate's code. The save step then
            // fails with a validation error.
            return default;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Only the explicit Dispose path releases the client.
                if (disposing)
                {
                    _serviceClientFactory.ReleaseClient(_armService);
                }
            }

            // Set even when already disposed or when disposing is false, so a later call does
            // nothing.
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
