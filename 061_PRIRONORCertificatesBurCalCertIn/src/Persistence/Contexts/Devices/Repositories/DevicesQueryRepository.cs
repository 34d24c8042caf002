/*
 * Reads device information for a burette calibration certificate and returns it as Result values
 * that carry a validation state on failure. Data comes from two sources inherited from the base
 * repository: a device collection data model and a certificate aggregate loaded from file.
 * GetDevices is the root for most queries: single-device lookups, read models, titrator and
 * burette drive selection, and the completeness check all build on it through Map and Check
 * chains. The burette and location queries read the certificate aggregate instead. A failure at
 * any step passes through unchanged, so the later steps never run.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Common;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Extensions;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Devices.Repositories
{
  /// <summary>
  /// No state of its own beyond what the base class holds, so each query reloads from storage.
  /// </summary>
  public sealed class DevicesQueryRepository :
    BurCalCertQueryRepository<CertificateDataModel, DeviceCollectionDataModel>,
    IDevicesQueryRepository
  {
    public DevicesQueryRepository(
      ITypeMapper typeMapper,
      ITemporaryStorageRetrieveService<DeviceCollectionDataModel> temporaryStorage) : base(typeMapper,
      temporaryStorage)
    {
    }

    public async Task<Result<ReadOnlyCollection<OneOf<DsmDevice, ManuallyEnteredDevice>>, IValidationState>> GetDevices(
      CancellationToken cancellationToken)
    {
      // When no stored device collection exists, this returns a new empty collection as a success
      // rather than a failure, so callers never receive a missing list.
      return await TryGetFromDataModel<ReadOnlyCollection<OneOf<DsmDevice, ManuallyEnteredDevice>>>(
          cancellationToken)
        .Map(devices => devices.HasValue
          ? devices.Value
          : new ReadOnlyCollection<OneOf<DsmDevice, ManuallyEnteredDevice>>(
            new List<OneOf<DsmDevice, ManuallyEnteredDevice>>()))
        .ConfigureAwait(false);
    }

    public async Task<Result<OneOf<DsmDevice, ManuallyEnteredDevice>, IValidationState>> GetDevice(
      string serialNumber,
      ComponentType componentType,
      CancellationToken cancellationToken)
    {
      // Guards only the serial number; the component type is a value passed straight into the
      // match.
      serialNumber.ThrowIfNull(nameof(serialNumber));
      
      // The match needs the serial number (exact, case-sensitive string equality) and the
      // component type to agree, and FirstOrDefault means the first entry wins if duplicates
      // exist. No match yields null, which the EnsureNotNull check then turns into a failed
      // result.
      return await GetDevices(cancellationToken)
        .Map(devices =>
          devices.FirstOrDefault(d => d.MatchKey<DeviceKey, DsmDevice, ManuallyEnteredDevice>(key =>
            key.SerialNumber.Value == serialNumber && key.ComponentType == componentType)))
        .Check(device => EnsureNotNull(device, nameof(device)))
        .ConfigureAwait(false);
    }

    /// <summary>
    /// Flattens both device kinds into one read model shape, keeping the order of the stored
    /// collection.
    /// </summary>
    public async Task<Result<ReadOnlyCollection<DeviceReadModel>, IValidationState>> GetDeviceReadModels(
      CancellationToken cancellationToken)
    {
      return await GetDevices(cancellationToken)
        .Map(devices =>
          devices
            .Select(deviceOneOf => deviceOneOf.Match(
              dsmDevice => dsmDevice.ToReadModel(),
              customDevice => customDevice.ToReadModel()))
            .ToReadOnlyCollection())
        .ConfigureAwait(false);
    }

    public async Task<Result<BuretteReadModel, IValidationState>> GetBuretteReadModel(CancellationToken cancellationToken)
    {
      // A missing certificate and a certificate without a device both reach the null check as
      // null. The mapped read model is always marked as not editable.
      return await TryGetFromFile<BurCalCertCertificateAggregate>(cancellationToken)
        .Map(cert => cert.GetValueOrDefault()?.Device)
        .Check(burette => EnsureNotNull(burette, nameof(burette)))
        .Map(burette => new BuretteReadModel
        {
          DeviceId = burette.Id.Value,
          ModelName = burette.ModelName,
          SerialNumber = burette.SerialNumber.Value,
          Manufacturer = burette.Manufacturer,
          AssetNumber = burette.AssetNumber,
          SoftwareVersion = burette.SoftwareVersion,
          DisplayVolume = burette.Volume.DisplayValue,
          CanBeEdited = false,
        })
        .ConfigureAwait(false);
    }

    public async Task<Result<Maybe<DeviceLocationInfo>, IValidationState>> TryGetDeviceLocation(
      CancellationToken cancellationToken)
    {
      // Unlike the burette query, a missing certificate or location is still a success, returned
      // as an empty Maybe.
      return await TryGetFromFile<BurCalCertCertificateAggregate>(cancellationToken)
        .Map(cert => cert.GetValueOrDefault()?.DeviceLocation)
        .Map(Maybe.From)
        .ConfigureAwait(false);
    }

    public async Task<Result<bool, IValidationState>> IsInformationLoaded(CancellationToken cancellationToken)
    {
      // False when no data model is stored at all, not a failure.
      return await TryGetDataModel(cancellationToken)
        .Map(dataModel => dataModel.HasValue && dataModel.Value.IsInformationLoaded)
        .ConfigureAwait(false);
    }

    public async Task<Result<DeviceReadModel, IValidationState>> GetTitratorReadModel(CancellationToken cancellationToken)
    {
      // SingleOrDefault gives null when no titrator exists, which the check turns into a failure,
      // but it throws if there is more than one.
      return await GetDeviceReadModels(cancellationToken)
        .Map(devices => devices.GetTitrators().SingleOrDefault())
        .Check(titrator => EnsureNotNull(titrator, nameof(titrator)))
        .ConfigureAwait(false);
    }

    public async Task<Result<DeviceReadModel, IValidationState>> GetBuretteDriveReadModel(CancellationToken cancellationToken)
    {
      // Same selection rule as the titrator query: none fails the result and more than one throws.
      return await GetDeviceReadModels(cancellationToken)
        .Map(devices => devices.GetBuretteDrives().SingleOrDefault())
        .Check(buretteDrive => EnsureNotNull(buretteDrive, nameof(buretteDrive)))
        .ConfigureAwait(false);
    }

    public async Task<Result<bool, IValidationState>> AreDevicesCompleted(CancellationToken cancellationToken)
    {
      // Missing model, asset number or manufacturer values become their defaults before
      // validation. Any validation failure from Create becomes false, not a failed result, so only
      // errors in loading the devices produce a failure.
      return await GetDeviceReadModels(cancellationToken)
          .Map(devices => devices
            .Select(d => new CompletedDeviceCandidate(d.SerialNumber.Value, d.ComponentType, 
              new DeviceEditableDetailsCandidate(d.Model.GetValueOrDefault(), d.AssetNumber.GetValueOrDefault(), d.Manufacturer.GetValueOrDefault())))
            .ToReadOnlyCollection())
        .Map(devices => CompletedDevicesAggregate.Create(new CompletedDevicesCandidate(devices)).IsSuccess)
        .ConfigureAwait(false);
    }
  }
}
