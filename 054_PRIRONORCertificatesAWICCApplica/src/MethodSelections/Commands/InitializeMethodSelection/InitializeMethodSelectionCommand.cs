/*
 * Empty MediatR request whose handler answers with either Unit or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection
{
	public class InitializeMethodSelectionCommand : IRequest<Result<Unit, IValidationState>>
	{
	}

}
