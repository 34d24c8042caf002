/*
 * A MediatR request with no parameters that asks for the device's mass unit of measure, answered
 * as a MassUnitOfMeasure or an IValidationState.
 */
namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;

using System.Diagnostics.CodeAnalysis;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;
using PRIRONOR.TD.Contracts.Devices.Enums;

[ExcludeFromCodeCoverage(Justification = "The request model has no logic.")]
public record GetWeighingDeviceUnitOfMeasureQuery : IRequest<Result<MassUnitOfMeasure, IValidationState>>;
