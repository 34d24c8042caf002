/*
 * Answers a devices-info query by loading the stored certificate and the saved system devices,
 * then asking the available-devices service for the live device list and for the certificate's own
 * device. The certificate device is put first in the list, with its building, floor and room
 * replaced by the certificate's stored location when one exists. The live devices, filtered
 * against the saved system devices, are added after it, and the whole list is sorted by component
 * type. Failures travel through the Result chain as validation states instead of a response.
 */
using System.Collections.ObjectModel;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.Common.Application.Titrators.Devices.Queries.GetDevicesInfo;
using NorreRo.Common.Domain.Extensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.Extensions;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Services;
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetDevicesInfo;

/// <summary>
/// Get the available devices information.
/// </summary>
public class GetDevicesInfoQueryHandler
  : IRequestHandler<GetDevicesInfoQuery, Result<DevicesInfoResponse, IValidationState>>
{
  private readonly ISystemDevicesRepository _devicesRepository;
  private readonly ICertificateRepository _certificateRepository;
  private readonly IAvailableDevicesService _availableDevicesService;

  /// <summary>
  /// Initializes a new instance of the <see cref="GetDevicesInfoQueryHandler" /> class.
  /// </summary>
  /// <param name="devicesRepository">Devices Repository.</param>
  /// <param name="certificateRepository">Certificate Repository.</param>
  /// <param name="availableDevicesService">Available Devices Service.</param>
  /// <exception cref="ArgumentNullException">If any of the parameters are null.</exception>
  public GetDevicesInfoQueryHandler(ISystemDevicesRepository devicesRepository,
                                    ICertificateRepository certificateRepository,
                                    IAvailableDevicesService availableDevicesService)
  {
    // Each dependency is checked once here, so Handle and its helpers use the fields without
    // further null checks.
    _devicesRepository =
      devicesRepository ?? throw new ArgumentNullException(nameof(devicesRepository));

    _certificateRepository =
      certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));

    _availableDevicesService =
      availableDevicesService ?? throw new ArgumentNullException(nameof(availableDevicesService));
  }

  /// <inheritdoc />
  public async Task<Result<DevicesInfoResponse, IValidationState>>
    Handle(GetDevicesInfoQuery request, CancellationToken cancellationToken)
  {
    // Both loads are awaited one after the other before either result is checked, so a failed
    // certificate load still performs the devices load.
    var certificateResult = await _certificateRepository
                                  .GetAsync(cancellationToken)
                                  .ConfigureAwait(false);

    var devicesResult = await _devicesRepository
                              .GetAllAsync(cancellationToken)
                              .ConfigureAwait(false);

    // Combine joins the two results, and Flatten hands the certificate aggregate and the device
    // collection to the lambda as two arguments; because the lambda returns its own Result, this
    // step yields a nested result.
    return await ValidationStateBuilder
                 .Map(ValidationStateBuilder.Combine(certificateResult,
                                                     devicesResult,
                                                     ValidationStateBuilder
                                                       .Flatten<TccCertificateAggregate,
                                                         IReadOnlyCollection<SystemDevice>>),
                      (TccCertificateAggregate certAggregate,
                       IReadOnlyCollection<SystemDevice> systemAggregate) =>
                      {
                        return GetCurrentTccDevices(certAggregate, systemAggregate,
                                                    cancellationToken);
                      })
                 .Bind(x =>
                       {
                         // Returning the inner result unchanged flattens the nested Result from
                         // the step above, so a failure from the device service becomes the
                         // failure of the whole query.
                         return x;
                       })
                 .Map(tccDevices =>
                      {
                        // The section configuration is always the default one here; only the
                        // device list varies between calls.
                        return new DevicesInfoResponse(tccDevices,
                          DeviceInfoSectionConfig.Default);
                      })
                 .ConfigureAwait(false);
  }

  /// <summary>
  /// The live devices are fetched first, and the certificate device is requested only if that call
  /// succeeds; a failure in either call skips building the list and is returned as is.
  /// </summary>
  private async Task<Result<ReadOnlyCollection<SystemDeviceInfo>, IValidationState>>
    GetCurrentTccDevices(TccCertificateAggregate certAggregate,
                         IReadOnlyCollection<SystemDevice> systemDevices,
                         CancellationToken cancellationToken)
  {
    return await _availableDevicesService
                 .GetDevices(cancellationToken)
                 .Bind(devices =>
                       {
                         return _availableDevicesService
                                .GetCertificateDevice(cancellationToken)
                                .Map(certDevice => certDevice.ToTitratorDeviceInfo())
                                .Map(titratorDeviceInfo =>
                                     {
                                       // The certificate device is inserted before the others, but
                                       // its final position is set by the ordering below.
                                       var result = new List<SystemDeviceInfo>
                                                    {
                                                      GetUpdatedTitratorInfo(
                                                        certAggregate,
                                                        titratorDeviceInfo)
                                                    };

                                       // The live devices are filtered with the stored system
                                       // devices and appended after the certificate device.
                                       result.AddRange(devices
                                                         .FilterBySelectedDevices(
                                                           systemDevices));

                                       // OrderBy is a stable sort, so devices with equal order
                                       // values keep their insertion order, which keeps the
                                       // certificate device ahead of any device that ties with it.
                                       return result
                                              .OrderBy(d =>
                                                       {
                                                         return DeviceInfoOrder.GetValue(
                                                           d.ComponentType);
                                                       })
                                              .ToReadOnlyCollection();
                                     });
                       })
                 .ConfigureAwait(false);
  }

  /// <summary>
  /// Returns the certificate device unchanged when the certificate holds no location; otherwise
  /// returns a copy carrying the stored location.
  /// </summary>
  private static TitratorDeviceInfo
    GetUpdatedTitratorInfo(TccCertificateAggregate certAggregate,
                           TitratorDeviceInfo titratorDeviceInfo)
  {
    if (certAggregate.DeviceLocation is not null)
    {
      // The empty with-expression makes a copy, so the setters below change the copy and not the
      // instance that was passed in.
      var updatedDevice = titratorDeviceInfo with
                          {
                          };

      // All three fields are overwritten together; a null or empty stored value replaces the
      // device's own value rather than falling back to it.
      updatedDevice.Building = certAggregate.DeviceLocation.Building;
      updatedDevice.Floor    = certAggregate.DeviceLocation.Floor;
      updatedDevice.Room     = certAggregate.DeviceLocation.Room;

      return updatedDevice;
    }

    return titratorDeviceInfo;
  }
}
