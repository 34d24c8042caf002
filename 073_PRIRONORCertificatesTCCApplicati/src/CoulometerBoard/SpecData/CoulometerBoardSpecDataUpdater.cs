/*
 * Writes the stored coulometer board back into spec data, which is the opposite direction from the
 * create handler that fills a new board from spec data. Update reads the board through TryGetAsync
 * and hands it to the spec data service only if one exists; with no stored board, TapIf skips the
 * write and success is returned. Tap keeps the original result, so whatever the spec data write
 * returns does not change Update's outcome. Only a failure from TryGetAsync makes it fail.
 */
using NorreRo.Common.Domain.Titrators.Extensions;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.SpecData;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Aggregates;
using NorreRo.Common.Domain.Titrators;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Repositories;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoard.SpecData
{
    /// <summary>
    /// Updates the coulometer board from the spec data.
    /// </summary>
    public sealed class CoulometerBoardSpecDataUpdater : ISpecDataUpdater
    {
        private readonly ISpecDataService _specDataService;
        private readonly ICoulometerBoardRepository _coulometerBoardRepository;

        public CoulometerBoardSpecDataUpdater(ISpecDataService specDataService, ICoulometerBoardRepository coulometerBoardRepository)
        {
            _specDataService = specDataService.ThrowIfNull(nameof(specDataService));
            _coulometerBoardRepository = coulometerBoardRepository.ThrowIfNull(nameof(coulometerBoardRepository));
        }

        /// <summary>
        /// Update spec data async.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Update(CancellationToken cancellationToken) =>
                await
                    _coulometerBoardRepository.TryGetAsync(cancellationToken)
                        .TapIf(coulometerBoard => coulometerBoard.IsNotNull(),
                            (CoulometerBoardAggregate coulometerBoard) => _specDataService.Update(coulometerBoard, cancellationToken)).AsUnit()
                .ConfigureAwait(false);
    }
}
