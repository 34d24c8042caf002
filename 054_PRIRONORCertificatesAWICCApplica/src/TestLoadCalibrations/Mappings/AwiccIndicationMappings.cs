/*
 * Turns AwiccIndication entities into the state, summary, value-change and range-switch DTOs, and
 * registers an AutoMapper profile for related test-load calibration types. Each public entry point
 * that takes a conveyor number first resolves a RangeList through GetRanges, then hands it to an
 * overload that does the mapping with no further range lookup. Every range-switch flag comes from
 * IAwiccIndicationService, so state, value-change and range-switch results agree for the same
 * indication and ranges. A failed range lookup travels as a failed Result and skips every later
 * mapping step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Mappings
{
    /// <summary>
    /// Maps <see cref="AwiccIndication"/> domain entities to indication DTOs.
    /// </summary>
    public sealed class AwiccIndicationMappings
    {
        private readonly ICertificateRepository _certRepository;
        private readonly IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;
        private readonly IAwiccIndicationService _indicationService;
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Supplies the non-AWI control instrument setup whose ranges GetRanges uses in place of
        /// the certificate's ranges.
        /// </summary>
        private readonly INAWIControlInstrumentSetupRepository _nawiRepo;

        /// <summary>
        /// Keeps no state of its own beyond these five collaborators, each of them required;
        /// passing null for any one throws ArgumentNullException at construction.
        /// </summary>
        public AwiccIndicationMappings(
            ICertificateRepository certRepository,
            IMethodSelectionReadModelRepository methodSelectionReadModelRepository,
            IAwiccIndicationService indicationService,
            INAWIControlInstrumentSetupRepository nawiRepo,
            ITypeMapper mapper)
        {
            _certRepository = certRepository ?? throw new ArgumentNullException(nameof(certRepository));
            _methodSelectionReadModelRepository =
                methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _nawiRepo = nawiRepo ?? throw new ArgumentNullException(nameof(nawiRepo));
        }

        /// <summary>
        /// Chooses the source of ranges from the test-method selection. When a non-AWI control
        /// instrument is in use, the ranges come from that instrument's weighing configuration and
        /// conveyorNumber plays no part. Otherwise the certificate's range list for the given
        /// conveyor is returned.
        /// </summary>
        private async Task<Result<RangeList, IValidationState>> GetRanges(int conveyorNumber, CancellationToken cancellationToken)
        {
            var methods = await _methodSelectionReadModelRepository.GetTestMethodsReadModelAsync(cancellationToken)
                .ConfigureAwait(false);

            if (methods.UseNonAWIControlInstrument)
            {
                // Each configured range becomes a RangeCandidate numbered by its id value, and
                // RangeList.Create validates them together with the per-range high-resolution
                // display setting; a failed setup lookup and a failed Create both end as a failed
                // Result.
                return (await _nawiRepo.GetAsync(cancellationToken).ConfigureAwait(false))
                    .Bind(nawi => RangeList.Create(
                        nawi.WeighingConfiguration.Ranges.Select(ran => new RangeCandidate
                        {
                            Capacity = ran.Capacity,
                            D = ran.D,
                            E = ran.E,
                            HighResolutionValue = ran.HighResolutionValue,
                            Number = ran.Id.Value
                        }),
                        nawi.DisplayMode.UseHighResolutionByRange));
            }

            return await _certRepository.GetRangeListForConveyor(conveyorNumber, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Ranges are resolved first and then passed to the RangeList overload; Bind runs that
        /// overload only on success, so a failed range lookup is returned unchanged.
        /// </summary>
        public async Task<Result<IndicationStateDto, IValidationState>> MapState(
            AwiccIndication indication,
            int conveyorNumber,
            string awiccTestName,
            CancellationToken cancellationToken)
        {
            return await GetRanges(conveyorNumber, cancellationToken)
                .Bind(ranges => MapState(indication, ranges, awiccTestName, cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Reads the test-method selection itself to decide whether manual entry is enabled for the
        /// named test, so callers that already hold a RangeList can skip the conveyor lookup. The
        /// DTO becomes a successful Result by implicit conversion; this overload never returns a
        /// failed Result itself.
        /// </summary>
        public async Task<Result<IndicationStateDto, IValidationState>> MapState(
            AwiccIndication indication,
            RangeList ranges,
            string awiccTestName,
            CancellationToken cancellationToken)
        {
            var methods = await _methodSelectionReadModelRepository.GetTestMethodsReadModelAsync(cancellationToken)
                .ConfigureAwait(false);

            return new IndicationStateDto(
                IndicationCollectMethod.IsManualEntryEnabled(methods.IndicationCollectMethod, awiccTestName),
                _mapper.Map<AwiccIndication, IndicationConfirmationStateDto>(indication),
                MapRangeSwitchState(indication, ranges));
        }

        /// <summary>
        /// Synchronous twin of the overload above for callers that have already loaded the method
        /// read model, as the batch MapSummary does; both must build the same DTO from the same
        /// inputs.
        /// </summary>
        private IndicationStateDto MapState(
            AwiccIndication indication,
            RangeList ranges,
            PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels.TestMethodsReadModel methods,
            string awiccTestName)
        {
            return new IndicationStateDto(
                IndicationCollectMethod.IsManualEntryEnabled(methods.IndicationCollectMethod, awiccTestName),
                _mapper.Map<AwiccIndication, IndicationConfirmationStateDto>(indication),
                MapRangeSwitchState(indication, ranges));
        }

        /// <summary>
        /// Builds on MapState, so a failed range lookup fails the summary too; on success the plain
        /// indication DTO is paired with the computed state.
        /// </summary>
        public async Task<Result<IndicationSummaryDto, IValidationState>> MapSummary(
            AwiccIndication indication,
            int conveyorNumber,
            string awiccTestName,
            CancellationToken cancellationToken)
        {
            return await MapState(indication, conveyorNumber, awiccTestName, cancellationToken)
                .Map(state => new IndicationSummaryDto(
                    _mapper.Map<AwiccIndication, IndicationDto>(indication),
                    state))
                .ConfigureAwait(false);
        }

        public async Task<Result<IEnumerable<IndicationSummaryDto>, IValidationState>> MapSummary(
            IEnumerable<AwiccIndication> indications,
            int conveyorNumber,
            string awiccTestName,
            CancellationToken cancellationToken)
        {
            // Load ranges + methods once for the whole batch.
            return await GetRanges(conveyorNumber, cancellationToken)
                .Map(async ranges =>
                {
                    // Runs only when the ranges were found; the tuple carries both loaded values
                    // into the next step.
                    var methods = await _methodSelectionReadModelRepository.GetTestMethodsReadModelAsync(cancellationToken)
                        .ConfigureAwait(false);
                    return (ranges, methods);
                })
                .Map(x => indications.Select(indication => new IndicationSummaryDto(
                    _mapper.Map<AwiccIndication, IndicationDto>(indication),
                    MapState(indication, x.ranges, x.methods, awiccTestName))))
                .ConfigureAwait(false);
        }

        public async Task<Result<IndicationValueChangeResultDto, IValidationState>> MapValueChange(
            AwiccIndication indication,
            int conveyorNumber,
            CancellationToken cancellationToken)
        {
            // Ranges as in MapState. An unknown conveyor number throws rather than failing the
            // Result.
            return await GetRanges(conveyorNumber, cancellationToken)
                .Map(ranges => MapValueChange(indication, ranges))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Copies the indication's own fields and adds only the two readability flags from the
        /// range-switch state; the manual-entry flag and confirmation state that MapState produces
        /// are not part of this result.
        /// </summary>
        private IndicationValueChangeResultDto MapValueChange(AwiccIndication indication, RangeList ranges)
        {
            var switchState = MapRangeSwitchState(indication, ranges);

            return new IndicationValueChangeResultDto(
                indication.Id.Id,
                indication.Value,
                indication.Position,
                indication.Confirmed,
                indication.Timestamp,
                switchState.CanUseNextRangeReadability,
                switchState.CanUsePreviousRangeReadability);
        }

        /// <summary>
        /// Resolves ranges for the conveyor before computing the flags; callers that already hold a
        /// RangeList can use the synchronous overload and skip that lookup.
        /// </summary>
        public async Task<Result<IndicationRangeSwitchStateDto, IValidationState>> MapRangeSwitchState(
            AwiccIndication indication, int conveyorNumber, CancellationToken cancellationToken)
        {
            return await GetRanges(conveyorNumber, cancellationToken)
                .Map(ranges => MapRangeSwitchState(indication, ranges))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Both flags are asked of the indication service with the same ranges. The DTO's first
        /// argument is the next-range flag and the second the previous-range flag, and swapping
        /// them would invert both flags for every consumer.
        /// </summary>
        public IndicationRangeSwitchStateDto MapRangeSwitchState(
            AwiccIndication indication, RangeList ranges) =>
            new IndicationRangeSwitchStateDto(
                _indicationService.CanUseNextRangeReadability(indication, ranges),
                _indicationService.CanUsePreviousRangeReadability(indication, ranges));
    }

    /// <summary>
    /// The two indication maps build their DTOs only through constructors, while the remaining maps
    /// rely on AutoMapper's name-based member matching.
    /// </summary>
    public sealed class TestLoadCalibrationMappings : Profile
    {
        public TestLoadCalibrationMappings()
        {
            // Constructs the DTO from the value type and from the IndicationDto mapping of the
            // same source viewed as an AwiccIndication; ForAllOtherMembers ignores every remaining
            // destination member, so nothing set by the constructor is overwritten or reported as
            // unmapped.
            CreateMap<PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects.TestLoadCalibrationIndication, PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto.TestLoadCalibrationIndicationDto>()
                .ConstructUsing((s, c) => new PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto.TestLoadCalibrationIndicationDto(
                    s.ValueType, c.Mapper.Map<PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities.AwiccIndication, PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.IndicationDto>(s)))
                .ForAllOtherMembers(o => o.Ignore());

            // The state part comes from the mapper's AwiccIndication-to-IndicationStateDto map,
            // not through AwiccIndicationMappings.MapState, so no ranges or method selections are
            // loaded here.
            CreateMap<PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects.TestLoadCalibrationIndication, PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.IndicationSummaryDto>()
                .ConstructUsing((s, c) => new PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.IndicationSummaryDto(
                    c.Mapper.Map<PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities.AwiccIndication, PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.IndicationDto>(s),
                    c.Mapper.Map<PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities.AwiccIndication, PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.IndicationStateDto>(s)))
                .ForAllOtherMembers(o => o.Ignore());

            // ReverseMap registers both directions, so these DTOs can also be mapped back onto the
            // domain types by matching member names.
            CreateMap<PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels.ArticleReferenceWeightReadModel, PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto.TestLoadCalibrationDto>()
                .ReverseMap();
            CreateMap<PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates.TestLoadCalibration, PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto.TestLoadCalibrationDto>()
                .ReverseMap();
            // One-way maps: incoming DTOs become domain candidates and the results read model
            // becomes an outgoing DTO; no reverse direction is registered for these.
            CreateMap<PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto.TestLoadCalibrationResultsDto, PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates.TestLoadCalibrationResultsCandidate>();
            CreateMap<PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ReadModels.TestLoadCalibrationResultsReadModel, PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto.TestLoadCalibrationResultsDto>();
            CreateMap<PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto.PackageCalibrationValidationDto, PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates.PackageCalibrationSpecificationCandidate>();
        }
    }
}
