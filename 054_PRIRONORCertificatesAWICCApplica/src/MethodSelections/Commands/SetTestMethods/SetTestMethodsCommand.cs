using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetTestMethods;

/// <summary>
/// Comando que establece los métodos de prueba.
/// </summary>
/// <param name="TestMethods">Métodos de prueba.</param>
public record SetTestMethodsCommand(TestMethodsDto TestMethods)
: IRequest<Result<TestMethodsDto, IValidationState>>;
