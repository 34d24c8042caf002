/*
 * Reads the coulometer board from a stored certificate into its aggregate. A board is created from
 * its component id. If the record also stores a test selection, that selection is applied through
 * Check, which runs only after creation has succeeded. A failure in either step is logged with the
 * component id, and the board is treated as absent instead of throwing.
 */
#region Usings


using Castle.Core.Logging;

using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Candidates;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.CoulometerBoards;

using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Aggregates;
using Result = CSharpFunctionalExtensions.Result;

#endregion

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.CoulometerBoard.Mappings
{
    public class CoulometerBoardReadMapper : DataModelReader<CertificateDataModel, CoulometerBoardAggregate>
    {
        private readonly ILogger _logger;

        public CoulometerBoardReadMapper(ILogger logger)
        {
            _logger = logger.ThrowIfNull(nameof(logger));
        }

        /// <summary>
        /// The board the record keeps (none: null), with its stored test selection; a record the
        /// aggregate rejects is logged and read as none.
        /// </summary>
        public override CoulometerBoardAggregate Read(CertificateDataModel source)
        {
            // A null record and a record with no Devices are also read as no board.
            var board = source?.Devices?.CoulometerBoard;
            if (board == null)
            {
                return null;
            }

            var read = CoulometerBoardAggregate.Create(new CoulometerBoardCandidate(board.ComponentId))
                .Check(aggregate => board.TestSelection == null
                    ? Result.Success<Unit, IValidationState>(Unit.Value)
                    : aggregate.SetTestSelection(new CoulometerBoardTestSelectionCandidate(board.TestSelection.GeneratorInterfaceCalibration, board.TestSelection.SkipAsFound)));
            if (read.IsFailure)
            {
                _logger.Error($"The coulometer board {board.ComponentId} of the stored certificate could not be read.");
                return null;
            }

            return read.Value;
        }
    }
}
