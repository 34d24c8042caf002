/*
 * Makes sure a coulometer board exists. When the repository holds none, a board is created with a
 * fresh identifier, given its test selection from spec data, pushed to temporary storage and
 * saved; a board that is already stored is left untouched. Handle drives this chain and
 * SetCoulometerBoard supplies the spec data step. Each step runs only after the previous one
 * succeeded, and the first failure becomes the returned validation result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Certificate.SpecData;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Candidates;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Repositories;
using NorreRo.Common.Domain.SpecData;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoard.Commands
{
    public class CreateCoulometerBoardCommandHandler:IRequestHandler<CreateCoulometerBoardCommand, Result<Unit, IValidationState>>
    {
        private readonly ISpecDataService _specDataService;
        private readonly ICoulometerBoardRepository _coulometerBoardRepository;
        private readonly ITemporaryStorageUpdateService _temporaryStorage;

        public CreateCoulometerBoardCommandHandler(ISpecDataService specDataService,
            ICoulometerBoardRepository coulometerBoardRepository, ITemporaryStorageUpdateService temporaryStorage)
        {
            _specDataService = specDataService ?? throw new ArgumentNullException(nameof(specDataService));
            _coulometerBoardRepository =
                coulometerBoardRepository ?? throw new ArgumentNullException(nameof(coulometerBoardRepository));
            _temporaryStorage = temporaryStorage ?? throw new ArgumentNullException(nameof(temporaryStorage));
        }

        /// <summary>
        /// Check hands back the original repository result, so the newly built board matters here
        /// only if one of its steps fails. If a board is already stored, the predicate is false and
        /// Handle returns success without reading spec data or writing anything. If TryGetAsync
        /// itself fails, that failure is returned. Temporary storage is updated before
        /// AddOrUpdateAsync runs, so it already holds the new board even if the save then fails.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(CreateCoulometerBoardCommand request, CancellationToken cancellationToken) =>
            _coulometerBoardRepository.TryGetAsync(cancellationToken)
                .CheckIf(coulometerBoard => coulometerBoard.IsNull(),
                    (CoulometerBoardAggregate _) => CoulometerBoardAggregate.Create(new CoulometerBoardCandidate(Guid.NewGuid()))
                        .Check((CoulometerBoardAggregate coulometerBoard) => SetCoulometerBoard(coulometerBoard,cancellationToken))
                        .Tap(coulometerBoard => _temporaryStorage.UpdateStorage(coulometerBoard, cancellationToken))
                        .Check((CoulometerBoardAggregate coulometerBoard) => _coulometerBoardRepository.AddOrUpdateAsync(coulometerBoard, cancellationToken)))
                .AsUnit();
        
        /// <summary>
        /// When the spec data read model is present, its GeneratorInterfaceCalibration and
        /// SkipAsFound values become the board's test selection, and a rejection from
        /// SetTestSelection fails the result. When the model is null, the board keeps the selection
        /// it was created with. Map then swaps the model back for the board so that Handle's chain
        /// continues with the aggregate.
        /// </summary>
        private async Task<Result<CoulometerBoardAggregate, IValidationState>> SetCoulometerBoard(CoulometerBoardAggregate coulometerBoard, CancellationToken cancellationToken) =>
            (await _specDataService.Read<CoulometerBoardReadModel>(cancellationToken).ConfigureAwait(false)).ToResult()
                .CheckIf(model => model.IsNotNull(), (CoulometerBoardReadModel model) => coulometerBoard.SetTestSelection(
                    new CoulometerBoardTestSelectionCandidate(model.GeneratorInterfaceCalibration,
                        model.SkipAsFound))).Map((CoulometerBoardReadModel _) => coulometerBoard);
    }
}
