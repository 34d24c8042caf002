/*
 * Answers a query for the stored coulometer board by turning its test selection into a response
 * that carries only the generator interface calibration and skip-as-found values.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Aggregates;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoard.Queries.GetCoulometerBoard
{
    public class GetCoulometerBoardQueryHandler : IRequestHandler<GetCoulometerBoardQuery, Result<CoulometerBoardResponse, IValidationState>>
    {
        private readonly ICoulometerBoardRepository _coulometerBoardRepository;
        public GetCoulometerBoardQueryHandler(ICoulometerBoardRepository coulometerBoardRepository) =>
            _coulometerBoardRepository =
                coulometerBoardRepository ?? throw new ArgumentNullException(nameof(coulometerBoardRepository));
        
        public async Task<Result<CoulometerBoardResponse, IValidationState>> Handle(GetCoulometerBoardQuery request, CancellationToken cancellationToken)
        {
            // A null query is treated as a programming error and throws, rather than being
            // returned as a validation failure.
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Map runs only on success, so a failure from GetAsync reaches the caller unchanged
            // and no response is built.
            return await _coulometerBoardRepository.GetAsync(cancellationToken)
                .Map(coulometerBoard => new CoulometerBoardResponse(coulometerBoard.TestSelection.GeneratorInterfaceCalibration, coulometerBoard.TestSelection.SkipAsFound))
                .ConfigureAwait(false);
        }
    }
}
