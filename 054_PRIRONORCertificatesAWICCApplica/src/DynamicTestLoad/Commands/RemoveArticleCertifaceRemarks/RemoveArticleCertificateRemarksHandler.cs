/*
 * Clears the stored article certificate remarks when a RemoveArticleCertificateRemarksCommand
 * arrives; Handle does not read any of the command's values. It fetches the current remarks
 * through the repository. If the fetched value is not null, it asks the same repository to remove
 * them, so an absent set leads to no removal call. The outcome is reduced to a Unit result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.RemoveArticleCertifaceRemarks;

/// <summary>Обработчик команды "Убирает замечание к ДТН-свидетельству из справочника"</summary>
public record RemoveArticleCertificateRemarksHandler : IRequestHandler<RemoveArticleCertificateRemarksCommand, Result<Unit, IValidationState>>
{
    /// <summary>
    /// The same repository is used both to read the remarks and to delete them.
    /// </summary>
    private readonly IArticleCertificateRemarksRepository _articleCertificateRemarksRepository;

    /// <summary>
    /// A null repository is rejected at construction, so Handle can call it without its own check.
    /// </summary>
    public RemoveArticleCertificateRemarksHandler(IArticleCertificateRemarksRepository articleCertificateRemarksRepository) =>
        _articleCertificateRemarksRepository = articleCertificateRemarksRepository ?? throw new ArgumentNullException(nameof(articleCertificateRemarksRepository));

    /// <summary>Handles a command</summary>
    /// <param name="request">The command message</param>
    /// <param name="cancellationToken">A cancellation token</param>
    /// <returns>Задача: Выполнение Обработчика запроса Асинхронно</returns>
    public async Task<Result<Unit, IValidationState>> Handle(RemoveArticleCertificateRemarksCommand request, CancellationToken cancellationToken) =>
        await _articleCertificateRemarksRepository.GetAsync(cancellationToken).TapIf(rem => rem is not null, _ => _articleCertificateRemarksRepository.RemoveAsync(cancellationToken)).AsUnit().ConfigureAwait(false);
}
