/*
 * Adjusts a dynamic test load definition before it is returned, marking which article values are
 * locked. It first makes sure RequiresDeccEnabled has a value, reading it from the lane and
 * conveyor configuration of the test plan matrix when it is unset. When that flag is false, every
 * article's eccentricity calibration is forced off. It then takes the conveyor numbers already
 * tested, from the previous state or else from the reproducibility and repeatability repositories
 * combined. Articles that are calibrated or dynamically tested get each value rebuilt as a
 * Lockable: weights depend on Calibrated, most other values on DynamicallyTested, and conveyors on
 * whether they were already tested.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using ISFS.Core;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadDefinition;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.Common.Application;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.State
{
    public class DynamicTestLoadStateManager :
        StateManagerEvaluator<Queries.GetDynamicTestLoadDefinition.DynamicTestLoadDefinitionDto>
    {

        /// <summary>
        /// The reproducibility and repeatability repositories are asked for tested conveyors only
        /// when the previous state has none.
        /// </summary>
        private readonly IDynamicReproducibilityTestReadModelRepository _dynamicReproducibilityTestReadModelRepository;
        private readonly IDynamicRepeatabilityTestReadModelRepository _dynamicRepeatabilityTestReadModelRepository;
        private readonly IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;

        public DynamicTestLoadStateManager(IDynamicReproducibilityTestReadModelRepository dynamicReproducibilityTestReadModelRepository,
            IDynamicRepeatabilityTestReadModelRepository dynamicRepeatabilityTestReadModelRepository,
            IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
        {
            _dynamicReproducibilityTestReadModelRepository = dynamicReproducibilityTestReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicReproducibilityTestReadModelRepository));
            _dynamicRepeatabilityTestReadModelRepository = dynamicRepeatabilityTestReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestReadModelRepository));
            _methodSelectionReadModelRepository =
                methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
        }

        /// <summary>
        /// Changes the given DTO in place and returns that same instance, not a copy.
        /// </summary>
        public override async Task<DynamicTestLoadDefinitionDto> EvaluateObjectState(DynamicTestLoadDefinitionDto dto,
            CancellationToken cancellationToken = default)
        {
            // True only when the flag is null, so a value already on the DTO is never read again
            // from the test plan matrix.
            static bool HasRequiresDeccEnabledNotDefined(DynamicTestLoadDefinitionDto dto) =>
                dto.RequiresDeccEnabled.HasValue == false;

            async Task UpdateDeccEnabledFlag(DynamicTestLoadDefinitionDto dto)
            {
                var r = await _methodSelectionReadModelRepository.GetTestPlanMatrixReadModelAsync(cancellationToken).ConfigureAwait(false);
                // The flag is true when any conveyor of any lane has dynamic eccentricity
                // configured, and false when there are no lanes or no such conveyor.
                dto.RequiresDeccEnabled = r.LaneConfigurationList
                    .Any(x => x.ConveyorConfigurationList
                        .Any(z => z.ConfigureDynamicEccentricity));
            }

            // The first TapIf runs before the second, so RequiresDeccEnabled always has a value
            // when .Value is read. When the flag is false, each article gets Lockable(false,
            // true). Map then replaces the DTO with the previous state's tested conveyor numbers,
            // or null when there is no previous state. In that case BindIf gets them from both
            // repositories and joins them with Union, which drops duplicates. The final Tap goes
            // back to the captured dto and touches only articles whose Calibrated or
            // DynamicallyTested is true. Null or false skips the article.
            await ValidationStateBuilder.Pure(dto ?? throw new ArgumentNullException(nameof(dto)))
                .TapIf(HasRequiresDeccEnabledNotDefined, UpdateDeccEnabledFlag)
                .TapIf(dto => !dto.RequiresDeccEnabled.Value,
                    dto => { dto.Articles.ForEach(x => x.RequiresEccentricityCalibration = new Lockable<bool>(dto.RequiresDeccEnabled.GetValueOrDefault(), !dto.RequiresDeccEnabled.GetValueOrDefault())); })
                .Map(dto => GetPreviousState()?.CurrentValue?.CurrentState?.DynamicallyTestedConveyorNumbers)
                .BindIf(usedArt => usedArt == null,
                    usedArt =>
                        _dynamicReproducibilityTestReadModelRepository
                            .GetConveyorsFroPerformedDynamicTests(cancellationToken)
                            .Bind(rpr => _dynamicRepeatabilityTestReadModelRepository
                                .GetConveyorsFroPerformedDynamicTests(cancellationToken)
                                .Map(rep => rep.Union(rpr).AsEnumerable())))
                        .Tap(usedArt => dto.Articles
                            .Where(c=>c.Calibrated == true || c.DynamicallyTested == true)
                            .ForEach(art =>
                            {
                                // Select is lazy, so this match against usedArt runs each time
                                // Conveyors is enumerated. For example, with tested conveyors {3,
                                // 5}, conveyors 1 and 3 become Lockable(1, false) and Lockable(3,
                                // true).
                                art.Conveyors = art.Conveyors.Select(x => new Lockable<int>(x.Value, usedArt.Any(c => c.Value == x.Value)));
                                // Net and tare weights take their second argument from Calibrated,
                                // whereas the values from speed down take it from
                                // DynamicallyTested.
                                art.NominalNetWeight = new Lockable<decimal?>(art.NominalNetWeight.Value,
                                    art.Calibrated);
                                art.NominalTareWeight = new Lockable<decimal?>(art.NominalTareWeight.Value,
                                    art.Calibrated);
                                art.Speed = new Lockable<decimal?>(art.Speed.Value, art.DynamicallyTested);
                                art.TargetThroughput = new Lockable<decimal?>(art.TargetThroughput.Value, art.DynamicallyTested);
                                art.RequiresEccentricityCalibration = new Lockable<bool>(art.RequiresEccentricityCalibration.Value,
                                    art.DynamicallyTested);
                                art.CorrectionFactor = new Lockable<decimal?>(art.CorrectionFactor.Value,
                                    art.DynamicallyTested);
                                art.Height = new Lockable<decimal?>(art.Height.Value, art.DynamicallyTested);
                                art.Length = new Lockable<decimal?>(art.Length.Value, art.DynamicallyTested);
                                art.Width = new Lockable<decimal?>(art.Width.Value, art.DynamicallyTested);
                                art.NonMeasurableSpeedUnit = new Lockable<string>(art.NonMeasurableSpeedUnit.Value,
                                    art.DynamicallyTested);
                            }))
                .ConfigureAwait(false);

            // The pipeline's own result is discarded. The caller gets the DTO as changed by the
            // steps above.
            return dto;
        }
    }
}
