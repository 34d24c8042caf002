using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetMpeValue;

/// <summary>
/// Команда установки значения максимально допустимой погрешности.
/// </summary>
/// <param name="Value">Значение.</param>
/// <param name="State">Состояние статического тестирования.</param>
public sealed record SetMpeValueCommand(decimal? Value, StaticTestProgressStateDto State)
	: IRequest<Result<Unit, IValidationState>>;
