/*
 * Handles a MediatR command that switches an indication value to the previous range readability
 * for a conveyor. The ranges for the request's conveyor are loaded from the certificate
 * repository, and the indication service rounds the value against them. A successful result
 * becomes a summary DTO holding the rounded value, its precision readability, and flags telling
 * the caller whether another next or previous switch is possible. Any failure from loading or
 * rounding short-circuits and comes back as the validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Commands.Indications.SetPreviousRangeReadability
{
    public sealed class SetPreviousRangeReadabilityCommandHandler : IRequestHandler<SetPreviousRangeReadabilityCommand, Result<IndicationRangeSwitchSummaryDto, IValidationState>>
    {
         
        private readonly ICertificateRepository _certRepository;
        private readonly IAwiccIndicationService _indicationService; 
        public SetPreviousRangeReadabilityCommandHandler (ICertificateRepository rangesRepository, IAwiccIndicationService indicationService)
        {
            _certRepository = rangesRepository ?? throw new ArgumentNullException(nameof(rangesRepository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        }

        public Task<Result<IndicationRangeSwitchSummaryDto, IValidationState>> Handle(SetPreviousRangeReadabilityCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                // A null request throws instead of producing a failed Result.
                throw new ArgumentNullException(nameof(request));
            }

             

            // The range lookup and the switch run in sequence. Bind skips
            // UsePreviousRangeReadability when the lookup fails.
            return _certRepository.GetRangeListForConveyor (request.ConveyorNumber,cancellationToken).Bind( ranges =>
                _indicationService.UsePreviousRangeReadability(request.Value, request.RangeId, ranges, request.AwiccTestType)
                .Map( (roundedValue) => 
                {
                         // Next and previous availability are computed from the freshly rounded
                         // value and the same ranges list, so the DTO reflects the position after
                         // this switch.
                         return new IndicationRangeSwitchSummaryDto(roundedValue, _indicationService.GetPrecisionReadability(roundedValue.Precision),new IndicationRangeSwitchStateDto(_indicationService.CanUseNextRangeReadability(roundedValue, ranges), _indicationService.CanUsePreviousRangeReadability(roundedValue, ranges)));
                    }));

                    }

    }
}
