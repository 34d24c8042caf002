/*
 * MediatR request holding a single boolean; success returns Unit, and failure returns an
 * IValidationState inside the Result.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetDynamicReproducibilityTestPlanMatrix;

public record SetDynamicReproducibilityTestPlanMatrixCommand(bool ConfigureDynamicReproducibility) : IRequest<Result<MediatR.Unit, IValidationState>>;
