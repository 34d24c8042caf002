/*
 * Validates a completed device candidate and builds a CompletedDevice from it. Its identity is a
 * DeviceKey made from the serial number and component type. Its details are validated against that
 * same serial number and component type.
 */
using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Entities;

public sealed class CompletedDevice : Entity<DeviceKey>
{
  /// <summary>
  /// The private constructor means instances come only from Create, through the object initializer
  /// that sets Id and the required Details.
  /// </summary>
  private CompletedDevice()
  {
  }

  public DeviceSerialNumber SerialNumber => Id.SerialNumber;
  public ComponentType ComponentType => Id.ComponentType;
  public required DeviceEditableDetails Details { get; init; }

  internal static Result<CompletedDevice, IValidationState> Create(CompletedDeviceCandidate candidate)
  {
    candidate.ThrowIfNull(nameof(candidate));
    // The key and the details are each validated from the candidate, and their validation states
    // are combined, with Flatten passed to merge them. The mapping lambda then builds the device
    // from the resulting key and details pair.
    return ValidationStateBuilder.Map(
      ValidationStateBuilder.Combine(
        DeviceKey.Create(candidate.SerialNumber,
          candidate.ComponentType),
        DeviceEditableDetails.Create(candidate.Details, candidate.SerialNumber, candidate.ComponentType),
        ValidationStateBuilder.Flatten),
      (DeviceKey id,
      DeviceEditableDetails details) => new CompletedDevice
      {
        Id = id,
        Details = details
      });
  }
}
