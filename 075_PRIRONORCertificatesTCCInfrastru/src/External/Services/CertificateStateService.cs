/*
 * Records certificate state changes (cancel, complete, suspend) with the ARM service. Each public
 * method maps its action to a nullable flag and calls a shared pipeline. The pipeline loads the
 * certificate and system info, finds the storage resolver whose code matches the certificate, and
 * queues the document with the ARM client under retry. The ARM client is created once in the
 * constructor and handed back to the factory on dispose.
 */
using MediatR;
using NorreRo.Common.Application.Titrators.Certificate.Services;
using NorreRo.Common.Domain.Titrators.Abstractions;
using CSharpFunctionalExtensions;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Services;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.TD.Contracts.Clients;
using NorreRo.Core.Utils;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using TccCertificateAggregate = PRIRONOR.Certificates.TCC.Domain.Certificate.TccCertificateAggregate;
using SystemAggregate = PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates.SystemAggregate;

namespace PRIRONOR.Certificates.TCC.Infrastructure.External.Services
{
    /// <summary>
    /// Maneja las solicitudes de cambio de estado del certificado junto con el ARM
    /// Single Responsibility Pattern: https://en.wikipedia.org/wiki/Single_responsibility_principle
    /// </summary>
    public class CertificateStateService : ICertificateStateService
    {
        private readonly IServiceClientFactory<IArmService> _serviceClientFactory;
        private readonly IArmService _armService;
        private readonly IStorageRegistry _storageRegistry;
        private readonly ICertificateRepository _certData;
        private readonly ISystemRepository _systemRepository;

        public CertificateStateService(
            IServiceClientFactory<IArmService> serviceClientFactory,
            IStorageRegistry storageRegistry,
            ICertificateRepository certData,
            ISystemRepository systemRepository)
        {
            _serviceClientFactory = serviceClientFactory ?? throw new ArgumentNullException(nameof(serviceClientFactory));
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
            // Runs after the null check on the factory, so CreateClient is never called on null.
            // This single client serves every request until Dispose releases it.
            _armService = _serviceClientFactory.CreateClient();
            _certData = certData ?? throw new ArgumentNullException(nameof(certData));
            _systemRepository = systemRepository ?? throw new ArgumentNullException(nameof(systemRepository));
        }

        public async Task<Result<Unit, IValidationState>> CancelCertificate(CancellationToken cancellationToken)
        {
            // Cancel passes false, which becomes completed=false and the second flag=true (!false
            // is true).
            return await SaveCertificateDocument(false, cancellationToken).ConfigureAwait(false);
        }

        public async Task<Result<Unit, IValidationState>> CompleteCertificate(CancellationToken cancellationToken)
        {
            // Complete passes true, which becomes completed=true and the second flag=false.
            return await SaveCertificateDocument(true, cancellationToken).ConfigureAwait(false);
        }

        public async Task<Result<Unit, IValidationState>> SuspendCertificate(CancellationToken cancellationToken)
        {
            // Suspend passes null. Both flags then fall back to false, because !null is also null.
            return await SaveCertificateDocument(null, cancellationToken).ConfigureAwait(false);
        }

        private async Task<Result<Unit, IValidationState>> SaveCertificateDocument(
            bool? completed,
            CancellationToken cancellationToken)
        {
            // Loading the certificate, loading the system and finding the resolver run in that
            // order. A failed Result from either repository skips the later steps, so the ARM
            // service is not called. The resolver lookup needs the loaded certificate's code.
            return await _certData.GetAsync(cancellationToken)
                .Bind(cert => _systemRepository.TryGetAsync(cancellationToken)
                    .Map(async sys => (cert, await GetStorageResolver(cert.CertificateCode, cancellationToken).ConfigureAwait(false), sys)))
                .Bind(x => SaveCertificateDocument(completed, x.cert, x.sys, x.Item2, cancellationToken))
                .ConfigureAwait(false);
        }

        private async Task<Result<Unit, IValidationState>> SaveCertificateDocument(
            bool? completed,
            TccCertificateAggregate certificate,
            SystemAggregate system,
            IModelStorageResolver<CertificateDataModel> resolver,
            CancellationToken cancellationToken)
        {
            // A null system gives a null device array rather than an empty one. Otherwise each
            // device id value is cast to long.
            var secondaryDevices = system?.Devices.Select(deviceId => (long)deviceId.Value).ToArray();

            // No registered storage matches the certificate's code, so there is no file to file.
            if (resolver == null)
            {
                return ValidationStateBuilder.Zero().AppendError(ValidationError.Error(null, "Incorrect certificate code value for certificate Id: " + certificate.Id.Value));
            }

            // Retry.DoAsync receives the default interval and a count of 3. The location is
            // fetched inside the lambda, so every attempt fetches it again. The ARM call's own
            // return value is not inspected.
            await Retry.DoAsync(async () =>
                    await _armService.SaveServiceDocumentQueueWithDevicesAndAlternateIdAsync(
                        certificate.Id.Value,
                        await resolver.GetLocation(cancellationToken).ConfigureAwait(false),
                        completed ?? false,
                        !completed ?? false,
                        certificate.CertificateCode,
                        ServiceTools.Titrator,
                        certificate.Device.DeviceId.Value,
                        secondaryDevices,
                        null,
                        certificate.ServiceProvider)
                    .ConfigureAwait(false),
                    Retry.DefaultRetryInterval,
                    3)
                .ConfigureAwait(false);

            // Success is reported as soon as Retry.DoAsync completes.
            return ValidationStateBuilder.Pure();
        }

        private async Task<IModelStorageResolver<CertificateDataModel>> GetStorageResolver(
            string certCode,
            CancellationToken cancellationToken)
        {
            // The first resolver whose certificate code matches certCode is returned. If none
            // match, or nothing is registered, the result is null and the save step fails with a
            // validation error.
            var resolvers = _storageRegistry.GetRegisteredResolvers<CertificateDataModel>();
            foreach (var resolver in resolvers)
            {
                // Resolvers are checked one after another, in the order the registry lists them,
                // using exact string equality. The first match wins, so a later resolver with the
                // same code is never used.
                if (await resolver.GetCertificateCode(cancellationToken).ConfigureAwait(false) == certCode)
                {
                    return resolver;
                }
            }
            return null;
        }

        #region Boilerplate

        private bool _disposed;

        /// <summary>
        /// The client is released only on the first call with disposing=true. The _disposed flag is
        /// set on every call, so a later Dispose(true) after a Dispose(false) does not release it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _serviceClientFactory.ReleaseClient(_armService);
                }
            }
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because the client has already been released.
            GC.SuppressFinalize(this);
        }

        #endregion Boilerplate
    }
}
