/*
 * Defines a MediatR request that sets the device location from a DeviceLocationDto, answered by a
 * unit-or-validation result.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetDeviceLocation;

/// <summary>
/// The location is passed as a DTO, so it must be mapped or checked before it reaches the domain.
/// </summary>
public record SetDeviceLocationCommand(
    DeviceLocationDto Location) 
    : IRequest<Result<Unit, IValidationState>>;
