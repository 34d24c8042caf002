/*
 * Rounds a requested test load to the instrument's resolution: it reads the maximum capacity, gets
 * the resolution at the smaller of the value and that capacity, then rounds the original value.
 * The steps are chained on validation results, so a failure in an earlier step skips the later
 * ones.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIRoundedTestLoadValue
{
    public record GetNAWIRoundedTestLoadValueHandler : IRequestHandler<GetNAWIRoundedTestLoadValueQuery, Result<decimal, IValidationState>>
    {
        private readonly INAWIIndicationService _nAWIIndicationService;
        private readonly INAWIControlInstrumentSetupRepository _nAWIControlInstrumentSetupRepository;

        public GetNAWIRoundedTestLoadValueHandler(INAWIIndicationService nAWIIndicationService, INAWIControlInstrumentSetupRepository nAWIControlInstrumentSetupRepository)
        {
            _nAWIIndicationService = nAWIIndicationService ?? throw new ArgumentNullException(nameof(nAWIIndicationService));
            _nAWIControlInstrumentSetupRepository = nAWIControlInstrumentSetupRepository ?? throw new ArgumentNullException(nameof(nAWIControlInstrumentSetupRepository));
        }

        public async Task<Result<decimal, IValidationState>> Handle(GetNAWIRoundedTestLoadValueQuery request, CancellationToken cancellationToken)
        {
            // A null request throws at once instead of becoming a validation failure.
            return await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Map(_ => _nAWIControlInstrumentSetupRepository.GetMaxCapacity(cancellationToken))
                .Bind(maxCap =>
                {
                    // Value must be set, or .Value throws. With value 150 and capacity 100, the
                    // resolution is taken at 100, but 150 itself is rounded, not clamped.
                    var resolution = _nAWIIndicationService.GetResolution(request.Value!.Value < maxCap ? request.Value.Value : maxCap);

                    // Wrapping the resolution as a success lets RoundValue run inside the same
                    // result chain.
                    return ValidationStateBuilder.Pure(resolution)
                        .Map(resolution => AwiccTestLoad.RoundValue(request.Value!.Value, resolution));
                })
                .ConfigureAwait(false);
        }
    }
}
