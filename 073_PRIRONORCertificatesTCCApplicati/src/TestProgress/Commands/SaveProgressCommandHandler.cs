/*
 * Saves the current test progress to temporary storage. Handle loads the progress aggregate from
 * the repository and, if that succeeds, awaits the storage update before returning Unit. A failed
 * load is returned without touching storage.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Repositories;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.TestProgress.Commands
{
    public sealed class SaveProgressCommandHandler
        : IRequestHandler<SaveProgressCommand, Result<Unit, IValidationState>>
    {
        private readonly ITemporaryStorageUpdateService _temporaryStorageService;
        private readonly ITestProgressRepository _testProgressRepository;

        public SaveProgressCommandHandler(
            ITemporaryStorageUpdateService temporaryStorageService,
            ITestProgressRepository testProgressRepository)
        {
            _temporaryStorageService = temporaryStorageService ?? throw new ArgumentNullException(nameof(temporaryStorageService));
            _testProgressRepository = testProgressRepository ?? throw new ArgumentNullException(nameof(testProgressRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SaveProgressCommand request, CancellationToken cancellationToken)
            => await _testProgressRepository.GetAsync(cancellationToken)
                .Map(async agg =>
                {
                    await _temporaryStorageService.UpdateStorage(agg, cancellationToken).ConfigureAwait(false);
                    return Unit.Value;
                })
                .AsUnit()
                .ConfigureAwait(false);
    }
}
