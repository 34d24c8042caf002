using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.DDD.Core.VEC.Global.ValidationStates;
using ISFS.Core.Shared.Types;
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetAnyDynamicTestExists;
/// <summary>
/// Stage must equal a test's Id.Stage.Name exactly to count as a match.
/// </summary>
public record GetAnyDynamicTestExistsQuery(string Stage) : 
  IRequest<Result<bool, IValidationState>>;
