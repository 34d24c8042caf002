/*
 * A MediatR request that carries the device settings to change on the certificate and is answered
 * by Unit or a validation state. It also derives from StatefulObject<DeviceState>, so it holds a
 * DeviceState alongside its own properties. UpdateDeviceCommandHandler maps it to a
 * DeviceCandidate before the certificate applies it.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.State;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.UpdateDevice;

public class UpdateDeviceCommand : StatefulObject<DeviceState>, IRequest<Result<Unit, IValidationState>>
{
	public long Id { get; set; }
	public string? AutomaticWeighingType { get; set; }
	public decimal? HighResolution { get; set; }
	/// <summary>
	/// BeltDirection through TemperatureRange are init-only, so they can be set only during
	/// construction or in an object initializer, unlike the settable properties around them.
	/// </summary>
	public string? BeltDirection { get; init; }
	public string? CorrectionFactorType { get; init; }
	public string? DisplayMode { get; init; }
	public bool SkipAsFound { get; init; }
	public DeviceLocationDto? DeviceLocation { get; init; }
	public TemperatureRangeDto? TemperatureRange { get; init; }
	public bool IsBiDirectionalCatchWeigher { get; set; }
	public bool HighResolutionByRange { get; set; }
	public bool UseHighResolutionForStaticTests { get; set; }
	public bool UseHighResolutionForDynamicTests { get; set; }
	public bool UseHighResolutionForPackageCalibrationTests { get; set; }
	/// <summary>
	/// Has no initializer, so it stays null unless a caller or binder assigns it.
	/// </summary>
	public IReadOnlyCollection<ConveyorInfoDto> Conveyors { get; set; }
	public bool ConfiguredSpeedNotInSpeedUnits { get; set; }
}
