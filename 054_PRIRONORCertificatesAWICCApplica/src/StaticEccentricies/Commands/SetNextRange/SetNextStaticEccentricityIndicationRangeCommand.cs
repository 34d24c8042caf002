using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetNextRange;

/// <summary>
/// Команда установки следующего диапазона значений эксцентриситета показаний
/// при статическом тестировании.
/// </summary>
/// <param name="State">Состояние статического тестирования.</param>
/// <param name="IndicationId">Идентификатор показаний эксцентриситета.</param>
public record SetNextStaticEccentricityIndicationRangeCommand(StaticTestProgressStateDto State,
	Guid IndicationId) : IRequest<Result<Unit, IValidationState>>;
