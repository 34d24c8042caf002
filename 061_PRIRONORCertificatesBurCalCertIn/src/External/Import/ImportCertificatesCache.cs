/*
 * Caches the importable certificates under a key built from the serial numbers of the devices read
 * from the device repository. GetCertificates builds that key first, fetches certificates modified
 * since the start of today only when the key differs from the cached one, and then returns the
 * cached collection. GetByCertificateId goes through GetCertificates and adds checks for an empty
 * id, a missing certificate and error opinions. Both calls share the single cache entry held by
 * the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Services;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Import;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using PRIRONOR.Certificates.Shared.Services.CertsRepository;
using static NorreRo.Common.Domain.Titrators.Extensions.ValidationStateBuilder;
using EnumerableExtensions = System.Linq.Enumerable;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.External.Import;

/// <inheritdoc />
public class ImportCertificatesCache : IImportCertificatesCache
{
    /// <summary>
    /// Source of the certificate summaries, which are cast to the data-model summary type before
    /// they are cached.
    /// </summary>
    private readonly ICertificateImportQueryService _certificatesService;
    private readonly IMachineTimeProvider _timeProvider;
    /// <summary>
    /// Read on every GetCertificates call to build the cache key, so each call makes at least one
    /// device query even when the cache is reused.
    /// </summary>
    private readonly IDevicesQueryRepository _devicesQueryRepository;

    /// <summary>
    /// Cache item.
    /// </summary> 
    private KeyValuePair<DevicesCacheKey, IReadOnlyCollection<CertificateImportSummary<CertificateDataModel>>> _cacheItem;

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    public ImportCertificatesCache(ICertificateImportQueryService certificatesService, IMachineTimeProvider timeProvider, IDevicesQueryRepository devicesQueryRepository)
    {
        _certificatesService = certificatesService.ThrowIfNull();
        _timeProvider = timeProvider.ThrowIfNull();
        _devicesQueryRepository = devicesQueryRepository.ThrowIfNull();
    }

    /// <inheritdoc />
    public async Task<Result<IReadOnlyCollection<CertificateImportSummary<CertificateDataModel>>, IValidationState>>
        GetCertificates(CancellationToken cancellationToken) =>
        await (GetCacheKey(cancellationToken)
            .CheckIf(
                ShouldCache,
                async key => (await _certificatesService.QueryCertificatesAsync(GetCertificatesQuery(), cancellationToken))
                   .Map(certificates => certificates.Cast<CertificateImportSummary<CertificateDataModel>>().AsReadOnlyCollection())
                   .Tap(certificates => _cacheItem = new KeyValuePair<DevicesCacheKey, IReadOnlyCollection<CertificateImportSummary<CertificateDataModel>>>(key, certificates)))
            .Map(_ => _cacheItem.Value))
        .ConfigureAwait(false);

    /// <inheritdoc />
    public async Task<Result<CertificateImportSummary<CertificateDataModel>, IValidationState>>
        GetByCertificateId(string certificateId, CancellationToken cancellationToken) =>
        await (ValidationStateBuilder.Pure(certificateId)
            .Ensure(IsNotNullOrWhiteSpace, ImportErrors.CertificateIdIsEmpty().ToValidationState())
            .Bind(_ => GetCertificates(cancellationToken))
            .Map(certs => certs.FirstOrDefault(c => c.CertificateId == certificateId))
            .EnsureNotNull(ImportErrors.CertificateNotFound(certificateId).ToValidationState())
            .Ensure(
                cert => !cert.HasErrorOpinions,
                ImportErrors.CertificateHasErrorOpinions(certificateId).ToValidationState()))
        .ConfigureAwait(false);

    /// <summary>
    /// Projects each device to its serial number, with an empty string when the value is null, so
    /// the key has one entry per device in repository order. A failed device read stays a failure,
    /// and the certificate query is then skipped.
    /// </summary>
    private Task<Result<DevicesCacheKey, IValidationState>> GetCacheKey(CancellationToken cancellationToken)
        => _devicesQueryRepository.GetDeviceReadModels(cancellationToken)
            .Map(devices => devices.Select(d => d.SerialNumber.Value ?? string.Empty))
            .Map(serialNumbers => new DevicesCacheKey(serialNumbers.AsReadOnlyCollection()));

    /// <summary>
    /// Limits the query to certificates modified from the start of the current day. The day is read
    /// only when a refetch happens, not when cached results are returned.
    /// </summary>
    private CertificateRepositoryQuery GetCertificatesQuery() =>
        new()
        {
            Modified = DateRange.From(StartOfDay.Create(_timeProvider)
                .Value)
        };

    private bool ShouldCache(DevicesCacheKey key)
    {
        if (key is null)
        {
            throw new ArgumentNullException(nameof(key));
        }

        // A default KeyValuePair has a null key, which marks that nothing has been cached yet.
        if (_cacheItem.Key is null)
        {
            return true;
        }

        // Compares order as well as content. A cached [A, B] against a new [B, A] makes
        // SequenceEqual false, so the certificates are fetched again.
        return !EnumerableExtensions.SequenceEqual(_cacheItem.Key.SerialNumbers, key.SerialNumbers);
    }

    /// <summary>
    /// ShouldCache compares SerialNumbers with SequenceEqual because record equality would compare
    /// only the collection references.
    /// </summary>
    private sealed record DevicesCacheKey(IReadOnlyCollection<string> SerialNumbers);
}
