/*
 * Handles a MediatR command that switches an indication value to the next range readability for a
 * conveyor. The conveyor's range list is loaded first and passed to the indication service, which
 * re-rounds the value. On success, the rounded value, its precision readability and whether
 * further next or previous switches are possible are packed into a summary DTO. A failure at
 * either step stops the chain and is returned as the validation state.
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

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Commands.Indications.SetNextRangeReadability
{
    public sealed class SetNextRangeReadabilityCommandHandler : IRequestHandler<SetNextRangeReadabilityCommand, Result<IndicationRangeSwitchSummaryDto, IValidationState>>
    {
        private readonly ICertificateRepository _certRepository;
        private readonly IAwiccIndicationService _indicationService;

        public SetNextRangeReadabilityCommandHandler (ICertificateRepository certRepository, IAwiccIndicationService indicationService)
        {
            _certRepository = certRepository ?? throw new ArgumentNullException(nameof(certRepository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        }

        public Task<Result<IndicationRangeSwitchSummaryDto, IValidationState>> Handle(SetNextRangeReadabilityCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                // A null request is treated as a programming error and thrown, not returned as a
                // failed Result.
                throw new ArgumentNullException(nameof(request));
            }

            // Bind runs the switch only if loading the ranges succeeded. The same ranges list is
            // reused below, so the flags are judged against the list the value was rounded with.
            return _certRepository.GetRangeListForConveyor(request.ConveyorNumber,cancellationToken).Bind(ranges =>
            _indicationService.UseNextRangeReadability(request.Value, request.RangeId, ranges, request.AwiccTestType)
                .Map((roundedValue) =>
                {
                    // Both flags are evaluated on the new rounded value rather than request.Value,
                    // so they describe the state after the switch.
                    return new IndicationRangeSwitchSummaryDto(roundedValue, _indicationService.GetPrecisionReadability(roundedValue.Precision), new IndicationRangeSwitchStateDto(_indicationService.CanUseNextRangeReadability(roundedValue, ranges), _indicationService.CanUsePreviousRangeReadability(roundedValue, ranges)));
                }));

    }
  }
}
