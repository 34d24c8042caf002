/*
 * Adds or updates one correction-factor indication on the correction factor for a lane and
 * conveyor. It builds the identity from the lane and conveyor numbers, loads the aggregate and
 * fetches the device settings. It then maps the incoming DTO to a candidate and lets the aggregate
 * apply it, using the maximum capacity, the correction-factor type and the calculation service.
 * The aggregate is saved only after that step succeeds, and the handler returns the Guid the
 * domain call yields. Any failure along the chain stops it and comes back as the error.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.AddOrUpdateCorrectionFactorIndication
{
    public class AddOrUpdateCorrectionFactorIndicationCommandHandler : IRequestHandler<AddOrUpdateCorrectionFactorIndicationCommand, Result<Guid, IValidationState>>

    {
        private readonly ICorrectionFactorRepository _correctionFactorRepository;
        private readonly IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// Turns the incoming indication DTO into the candidate type that the aggregate method
        /// accepts.
        /// </summary>
        private readonly ITypeMapper<CorrectionFactorIndicationDto, CorrectionFactorIndicationCandidate> _typeMapper;
        private readonly ICorrectionFactorCalculationsService _correctionFactorCalculationsService;

        public AddOrUpdateCorrectionFactorIndicationCommandHandler(
            ICorrectionFactorRepository correctionFactorRepository,
            IDeviceSettingsService deviceSettingsService,
            ITypeMapper<CorrectionFactorIndicationDto, CorrectionFactorIndicationCandidate> typeMapper,
            ICorrectionFactorCalculationsService correctionFactorCalculationsService)
        {
            _correctionFactorRepository = correctionFactorRepository ?? throw new ArgumentNullException(nameof(correctionFactorRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _correctionFactorCalculationsService = correctionFactorCalculationsService ?? throw new ArgumentNullException(nameof(correctionFactorCalculationsService));
        }


        public async Task<Result<Guid, IValidationState>> Handle(AddOrUpdateCorrectionFactorIndicationCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of producing a failed result. A failed identity
            // creation skips the load and everything after it.
            return await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request))).Bind(r => CorrectionFactorIdentity.Create(request.LaneNumber, request.ConveyorNumber))
             .Bind(id => _correctionFactorRepository.GetAsync(id, cancellationToken).Bind(
                 async cf =>
                         await ValidationStateBuilder.Pure(await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false))
                        .Bind(settings => cf.AddOrUpdateCorrectionFactorIndication(_typeMapper.Map(request.CorrectionFactorIndication), settings.MaxCapacity, settings.CorrectionFactorType, _correctionFactorCalculationsService))
                        .Check(_ => _correctionFactorRepository.AddOrUpdateElementAsync(cf, cancellationToken))
                        .ConfigureAwait(false)
                      )).ConfigureAwait(false);
        }
    }
}
