/*
 * Seeds the NAWI control instrument setup from spec data when no setup is stored yet. Handle first
 * loads the stored setup. Only when that lookup succeeds with null does it fetch the spec-data
 * setup and map it to a candidate. It then combines the candidate with the dynamic test load
 * articles and the device settings to build a new aggregate, which is saved only if creation
 * succeeded. An existing setup, or missing spec data, leaves the repository untouched, and
 * failures from the lookup, creation or save come back as the validation state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.GetSpecData
{
    public class CreateNAWISetupFromSpecDataCommandHandler : IRequestHandler<CreateNAWISetupFromSpecDataCommand, Result<Unit, IValidationState>>
    {
        private readonly IAwiccSpecDataService _specDataService;
        private readonly INAWIControlInstrumentSetupRepository _repository;
        private readonly ITypeMapper _typeMapper;
        private readonly Domain.Context.Common.Repositories.IDynamicTestLoadReadModelRepository _testLoadRepository;
        private readonly IDeviceSettingsService _deviceSettingsService;

        public CreateNAWISetupFromSpecDataCommandHandler(
            IAwiccSpecDataService awiccSpecDataService,
            INAWIControlInstrumentSetupRepository setupRepository,
            ITypeMapper typeMapper,
            Domain.Context.Common.Repositories.IDynamicTestLoadReadModelRepository testLoadRepository,
            IDeviceSettingsService deviceSettingsService)
        {
            _specDataService = awiccSpecDataService ?? throw new ArgumentNullException(nameof(awiccSpecDataService));
            _repository = setupRepository ?? throw new ArgumentNullException(nameof(setupRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _testLoadRepository = testLoadRepository ?? throw new ArgumentNullException(nameof(testLoadRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(CreateNAWISetupFromSpecDataCommand request, CancellationToken cancellationToken)
        {
            // CheckIf runs the lambda only when the lookup succeeded and returned null. A failed
            // lookup short-circuits, and an existing setup skips creation.
            return await ValidationStateBuilder.AsUnit(_repository.GetAsync(cancellationToken)
                .CheckIf(nawi => nawi == null,
                    async (NAWIControlInstrumentSetup a) =>
                    {
                        var nawi = await _specDataService.GetNAWISetupAsync(cancellationToken).ConfigureAwait(false);

                        if (nawi != null)
                        {
                            NAWIControlInstrumentSetupCandidate candidate = _typeMapper.Map<NAWIControlInstrumentSetupReadModel, NAWIControlInstrumentSetupCandidate>(nawi);
                            DynamicTestLoadDefinitionReadModel dtl = await _testLoadRepository.GetDynamicTestLoadDefinitionReadModelAsync(cancellationToken).ConfigureAwait(false);
                            Domain.Context.Common.ReadModels.DeviceDefaults.DeviceSettingsReadModel deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

                            // Create returns a Result rather than throwing, built from the mapped
                            // candidate, the test-load articles and the device settings, which is
                            // why all three are loaded first.
                            var newNAWI = NAWIControlInstrumentSetup.Create(candidate, dtl.Articles, deviceSettings);

                            // Check calls AddOrUpdateAsync only when Create succeeded. A failing
                            // save turns the result into that failure, so a failed creation is
                            // never persisted.
                            return await ValidationStateBuilder.AsUnit(newNAWI.Check(setup => _repository.AddOrUpdateAsync(setup, cancellationToken))).ConfigureAwait(false);
                        }

                        // Missing spec data is not treated as an error: the command succeeds with
                        // nothing stored, so the next run will look again.
                        return ValidationStateBuilder.Pure();
                    })).ConfigureAwait(false);
        }
    }
}
