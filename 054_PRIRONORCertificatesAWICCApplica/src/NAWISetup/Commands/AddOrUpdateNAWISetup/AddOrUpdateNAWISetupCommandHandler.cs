/*
 * Stores the instrument setup: it maps the command's DTO to a setup candidate, loads the setup
 * from the repository, then either updates it or creates a new one and saves the result. Both
 * paths read the dynamic test load definition and the device settings before calling the
 * aggregate. Failures travel along the Result chain as validation states rather than as
 * exceptions, and the handler returns them as its result.
 */
#region
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using System.Linq;
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
#endregion

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.AddOrUpdateNAWISetup
{
    public class AddOrUpdateNAWISetupCommandHandler : IRequestHandler<AddOrUpdateNAWISetupCommand, Result<Unit, IValidationState>>
    {
        private readonly ITypeMapper _mapper;
        private readonly INAWIControlInstrumentSetupRepository _repository;
        private readonly IDynamicTestLoadReadModelRepository _testLoadRepository;
        private readonly IDeviceSettingsService _deviceSettingsService;
        public AddOrUpdateNAWISetupCommandHandler(
            ITypeMapper mapper,
            INAWIControlInstrumentSetupRepository repository,
            IDynamicTestLoadReadModelRepository testLoadRepository,
            IDeviceSettingsService deviceSettingsService)
        {
            // Each dependency is checked when the handler is built, so a missing registration
            // fails at construction rather than during Handle.
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _testLoadRepository = testLoadRepository ?? throw new ArgumentNullException(nameof(testLoadRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(AddOrUpdateNAWISetupCommand request, CancellationToken cancellationToken)
        {
            // A null command throws instead of producing a failed Result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The candidate is mapped once, before the repository call, and both branches use it.
            var candidate = _mapper.Map<NAWIControlInstrumentSetupDto, NAWIControlInstrumentSetupCandidate>(request.Dto);
            // The order of the two BindIf steps matters. For an existing setup, UpdateSetup
            // returns that same non-null setup, so the second predicate is false and creation is
            // skipped. If the steps were swapped, a newly created setup would go on into the
            // update branch. AsUnit drops the saved setup and leaves Unit.
            return await ValidationStateBuilder.AsUnit(_repository.GetAsync(cancellationToken)
                .BindIf(setup => setup != null, setup => UpdateSetup(setup, candidate, cancellationToken))
                .BindIf(setup => setup == null, _ => CreateSetup(candidate, cancellationToken))
                .Check(setup => _repository.AddOrUpdateAsync(setup, cancellationToken, true, false)))
                .ConfigureAwait(false);
        }

        private async Task<Result<NAWIControlInstrumentSetup, IValidationState>> UpdateSetup(
            NAWIControlInstrumentSetup setup,
            NAWIControlInstrumentSetupCandidate candidate,
            CancellationToken cancellationToken)
        {
            // The chain starts from the loaded setup, but Map then replaces the value with the
            // test load read model.
            return await ValidationStateBuilder.Pure(setup)
                .Map(_ => _testLoadRepository.GetDynamicTestLoadDefinitionReadModelAsync(cancellationToken))
                .Check(async dtl =>
                {
                    // Only the largest nominal gross weight reaches Update. For example, articles
                    // of 12.5 and 30 give 30.
                    var maxGrossWeight = dtl.Articles.Max(x => x.NominalGrossWeight);
                    DeviceSettingsReadModel deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
                    // Returning Update's result lets a failed update stop the chain.
                    return setup.Update(candidate, maxGrossWeight, deviceSettings);
                })
                .Map(_ => setup)
                .ConfigureAwait(false);
        }

        private async Task<Result<NAWIControlInstrumentSetup, IValidationState>> CreateSetup(
            NAWIControlInstrumentSetupCandidate candidate,
            CancellationToken cancellationToken)
        {
            return await ValidationStateBuilder.Pure()
                .Map(_ => _testLoadRepository.GetDynamicTestLoadDefinitionReadModelAsync(cancellationToken))
                .Bind(async dtl =>
                {
                    IEnumerable<ArticleReadModel> articles = dtl.Articles;
                    DeviceSettingsReadModel deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
                    // Unlike the update path, Create receives the whole article list. Bind makes
                    // the new aggregate, or its failure, the chain's value.
                    return NAWIControlInstrumentSetup.Create(candidate, articles, deviceSettings);
                })
                .ConfigureAwait(false);
        }
    }
}
