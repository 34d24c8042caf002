using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.ConfirmPrevious
{
    /// <summary>
    /// Команда подтверждения(отмены подтверждения) имеющейся индикации
    /// </summary>
    public record ConfirmPreviousStaticEccentricityIndicationCommand(StaticTestProgressStateDto State,Guid IndicationId) : IRequest<Result<Unit,IValidationState>>;
}
