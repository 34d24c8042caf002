/*
 * Parameterless MediatR request for the stored dynamic test load definition. Its handler returns
 * the mapped DTO or a validation failure.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadDefinition
{	
	using CSharpFunctionalExtensions;
	using DDD.Core.Domain.Validation;
	using MediatR;

    public class GetDynamicTestLoadDefinitionQuery : IRequest<Result<DynamicTestLoadDefinitionDto, IValidationState>>
	{
	}
}
