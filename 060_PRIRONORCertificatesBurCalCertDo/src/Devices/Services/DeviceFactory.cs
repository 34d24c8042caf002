/*
 * Chooses which device aggregate to create from a candidate. The choice depends on whether the
 * candidate carries a DeviceId. Either outcome is wrapped in a OneOf so callers get a single
 * result type.
 */
using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.BurCalCert.Domain.Common;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Services;

public class DeviceFactory : IDeviceFactory, IService
{
  private readonly ISpecificationFactory _specificationFactory;

  public DeviceFactory(ISpecificationFactory specificationFactory)
  {
    // A null specification factory is rejected here, at construction, rather than later when a DSM
    // device is created.
    _specificationFactory = specificationFactory.ThrowIfNull(nameof(specificationFactory));
  }

  public Result<OneOf<DsmDevice, ManuallyEnteredDevice>, IValidationState> Create(DeviceCandidate candidate)
  {
    candidate.ThrowIfNull(nameof(candidate));
    // Without a DeviceId the candidate becomes a ManuallyEnteredDevice; with one it becomes a
    // DsmDevice, built with the specification factory.
    return !candidate.DeviceId.HasValue ? ManuallyEnteredDevice.Create(candidate).ToOneOf<DsmDevice, ManuallyEnteredDevice>() : DsmDevice.Create(candidate,
      _specificationFactory).ToOneOf<DsmDevice, ManuallyEnteredDevice>();
  }
}
