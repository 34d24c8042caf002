using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.DeleteArticle;

/// <summary>Команда "Удаление артикула"</summary>
/// <param name="TestloadId">Id ДТН</param>
/// <param name="Confirmed">Удаление подтверждено</param>
public record DeleteArticleCommand(string TestloadId, bool Confirmed = false) : IRequest<Result<Unit, IValidationState>>;
