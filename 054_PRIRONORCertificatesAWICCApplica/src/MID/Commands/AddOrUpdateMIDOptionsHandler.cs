/*
 * Saves the MID options from a command and reports failure as a validation state rather than an
 * exception. The DTO is mapped to a candidate and the device settings are fetched. Then the stored
 * options are loaded: existing ones are updated, and if none exist, new ones are created. Both
 * paths use the device's maximum capacity and mass unit of measure. Each step runs on a Result, so
 * a failure at any point skips the remaining steps and becomes the returned error.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Candidates;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Commands
{
    /// <summary>
    /// The command handler.
    /// </summary>
    public record AddOrUpdateMIDOptionsHandler : IRequestHandler<AddOrUpdateMIDOptionsCommand, Result<Unit, IValidationState>>
    {
        private readonly IMIDOptionsRepository _repository;
        private readonly IDeviceSettingsService _deviceSettings;
        private readonly ITypeMapper _mapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddOrUpdateMIDOptionsHandler"/> class.
        /// </summary>
        /// <param name="optionsRepository">The mid repository.</param>
        /// <param name="mapper">The mapper.</param>
        /// <param name="deviceSettings">The device settings service.</param>
        public AddOrUpdateMIDOptionsHandler(IMIDOptionsRepository optionsRepository, ITypeMapper mapper, IDeviceSettingsService deviceSettings)
        {
            // Every dependency is required; a null argument fails construction rather than
            // surfacing later inside Handle.
            this._repository = optionsRepository ?? throw new ArgumentNullException(nameof(optionsRepository));
            this._mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            this._deviceSettings = deviceSettings ?? throw new ArgumentNullException(nameof(deviceSettings));
        }

        /// <summary>
        /// Handles the request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The result of the request.</returns>
        public async Task<Result<Unit, IValidationState>> Handle(AddOrUpdateMIDOptionsCommand request, CancellationToken cancellationToken)
        {
            // A null request throws at once; otherwise Pure wraps it as a success, and Map turns
            // its DTO into the candidate.
            Result<MIDOptionsCandidate, IValidationState> candidateResult =
                ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Map(_ => _mapper.Map<Dto.MIDOptionsDto, MIDOptionsCandidate>(request.Dto));

            // The settings are fetched whether or not the mapping above succeeded, because Combine
            // below needs both values.
            var deviceSettings = await this._deviceSettings.GetDeviceSettings(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            // Combine with Flatten pairs the two successes into a tuple, where Item1 is the
            // candidate and Item2 the settings. CheckIf updates loaded options in place and keeps
            // them as the value. BindIf swaps a null result for a newly created aggregate. Check
            // persists whichever aggregate results without replacing it, and AsUnit drops the
            // value so only success or the validation state is returned.
            return await
                ValidationStateBuilder.Combine(candidateResult, ValidationStateBuilder.Pure(deviceSettings), 
                ValidationStateBuilder.Flatten)
                .Bind(res => ValidationStateBuilder.AsUnit(_repository.GetAsync(cancellationToken)
                .CheckIf(mid => mid != null, 
                    mid => mid.Update(res.Item1, res.Item2.MaxCapacity, res.Item2.MassUnitOfMeasure))
                .BindIf(mid => mid == null, 
                    _ => MIDOptions.Create(res.Item1, res.Item2.MaxCapacity, res.Item2.MassUnitOfMeasure))
                .Check(mid => this._repository.AddOrUpdateAsync(mid, cancellationToken))))
                .ConfigureAwait(continueOnCapturedContext: false);
        }
    }
}
