using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.ConfirmIndication
{
    /// <summary>
    /// Завершение ввода данных для эксцентриситета с указанием номера, и высчитанной погрешности
    /// </summary>
    public record ConfirmStaticEccentricityIndicationCommand(StaticTestProgressStateDto State,Guid IndicationId,decimal Value, string? Reason=null) : IRequest<Result<Unit,IValidationState>>;
}
