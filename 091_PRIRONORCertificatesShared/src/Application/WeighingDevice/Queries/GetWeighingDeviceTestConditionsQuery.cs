/*
 * A MediatR request with no parameters; its handler answers with either a
 * WeighingDeviceTestConditionsResponse or an IValidationState on failure.
 */
namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;

using System.Diagnostics.CodeAnalysis;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;

[ExcludeFromCodeCoverage(Justification = "The request model has no logic.")]
public record GetWeighingDeviceTestConditionsQuery : IRequest<Result<WeighingDeviceTestConditionsResponse, IValidationState>>;
