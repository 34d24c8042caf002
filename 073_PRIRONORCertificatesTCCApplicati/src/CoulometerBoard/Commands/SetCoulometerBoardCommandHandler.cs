/*
 * Applies a test selection to the stored coulometer board. The handler builds a selection
 * candidate from the command, loads the board from its repository, lets the board accept or reject
 * the candidate, and writes the board to temporary storage only once it has accepted. Each step
 * runs on the previous step's successful result, so a failure while loading or selecting ends the
 * chain and comes back as the validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Candidates;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Repositories;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoard.Commands
{
    public class SetCoulometerBoardCommandHandler
        : IRequestHandler<SetCoulometerBoardCommand, Result<Unit, IValidationState>>
    {
        private readonly ICoulometerBoardRepository _coulometerBoardRepository;
        private readonly ITemporaryStorageUpdateService _temporaryStorage;

        public SetCoulometerBoardCommandHandler(
            ICoulometerBoardRepository coulometerBoardRepository,
            ITemporaryStorageUpdateService temporaryStorageUpdateService
        )
        {
            // Null dependencies are rejected in the constructor, so a bad setup fails when the
            // handler is built rather than inside Handle.
            _coulometerBoardRepository = coulometerBoardRepository
                ?? throw new ArgumentNullException(nameof(coulometerBoardRepository));

            _temporaryStorage = temporaryStorageUpdateService
                ?? throw new ArgumentNullException(nameof(temporaryStorageUpdateService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetCoulometerBoardCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var candidate = new CoulometerBoardTestSelectionCandidate(
                request.GeneratorInterfaceCalibration,
                request.SkipAsFound
            );

            // Check keeps the loaded board as the value but turns a failed SetTestSelection into
            // the chain's failure, so Tap never writes a rejected board to storage.
            return await ValidationStateBuilder.AsUnit(
                _coulometerBoardRepository.GetAsync(cancellationToken)
                    .Check(coulometerBoard => coulometerBoard.SetTestSelection(candidate))
                    .Tap((coulometerBoard) => _temporaryStorage.UpdateStorage(coulometerBoard, cancellationToken))
            ).ConfigureAwait(false);
        }
    }
}
