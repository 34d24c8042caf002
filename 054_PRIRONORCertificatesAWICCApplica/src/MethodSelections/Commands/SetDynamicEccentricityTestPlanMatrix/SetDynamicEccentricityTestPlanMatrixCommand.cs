/*
 * MediatR request with one boolean; the Result carries Unit on success, or an IValidationState on
 * failure.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetDynamicEccentricityTestPlanMatrix;

public record SetDynamicEccentricityTestPlanMatrixCommand(bool ConfigureDynamicEccentricity) : IRequest<Result<MediatR.Unit, IValidationState>>;
