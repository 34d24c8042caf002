/*
 * Creates the dynamic test load definition only when the repository holds none. Spec-data articles
 * are mapped into a candidate, and device-setting defaults are attached to it. The conveyor test
 * load from the method selection is then supplied, and the validated definition is stored. When a
 * definition already exists, nothing is created. A failing step stops the chain, and its
 * validation state becomes the result.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;

/// <summary>
/// Handles CreateDynamicTestLoadCommand; the command carries no data, so all input comes from the
/// injected services.
/// </summary>
public record CreateDynamicTestLoadCommandHandler
    : IRequestHandler<CreateDynamicTestLoadCommand, Result<Unit, IValidationState>>
{
    private readonly IDynamicTestLoadRepository _dynamicTestModelRepository;
    private readonly ITypeMapper _typeMapper;
    private readonly IDeviceSettingsService _dynamicTestLoadDeviceSettingsDefaultsService;
    private readonly IAwiccSpecDataService _specDataService;
    private readonly IToleranceValidator _toleranceValidator;
    private readonly IMethodSelectionRepository _methodSelection;

    /// <summary>
    /// Every dependency is required, and a null argument throws ArgumentNullException here rather
    /// than failing later inside Handle.
    /// </summary>
    public CreateDynamicTestLoadCommandHandler(
        IDynamicTestLoadRepository dynamicTestModelRepository,
        ITypeMapper typeMapper,
        IDeviceSettingsService dynamicTestLoadDeviceSettingsDefaultsService,
        IAwiccSpecDataService specDataService,
        IToleranceValidator toleranceValidator,
        IMethodSelectionRepository methodSelection)
    {
        _dynamicTestModelRepository = dynamicTestModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestModelRepository));
        _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        _dynamicTestLoadDeviceSettingsDefaultsService = dynamicTestLoadDeviceSettingsDefaultsService ?? throw new ArgumentNullException(nameof(dynamicTestLoadDeviceSettingsDefaultsService));
        _specDataService = specDataService ?? throw new ArgumentNullException(nameof(specDataService));
        _toleranceValidator = toleranceValidator ?? throw new ArgumentNullException(nameof(toleranceValidator));
        _methodSelection = methodSelection ?? throw new ArgumentNullException(nameof(methodSelection));
    }

    /// <summary>
    /// ValidationStateBuilder.AsUnit reduces the chain's outcome to a Unit result, so callers see
    /// success or the validation state of the first failing step.
    /// </summary>
    public async Task<Result<Unit, IValidationState>> Handle(CreateDynamicTestLoadCommand request,
        CancellationToken cancellationToken) =>
        await ValidationStateBuilder.AsUnit(
            _dynamicTestModelRepository
            .GetAsync(cancellationToken)
            .BindIf(dtl => dtl is null,
                _ =>
                    ValidationStateBuilder.Pure()
                        .Map(unit => _specDataService.GetArticles(cancellationToken))
                        .Map(artRM => _typeMapper.Map<DynamicTestLoadDefinitionReadModel, DynamicTestLoadCandidate>(
                            new DynamicTestLoadDefinitionReadModel
                            { 
                                Articles = artRM.ToList() 
                            }))
                        .Bind(async candidate =>
                        {
                            // Device settings defaults are attached before
                            // DynamicTestLoadDefinition.Create, because Create receives this
                            // candidate and would otherwise see it without them.
                            var dbdSettings = await _dynamicTestLoadDeviceSettingsDefaultsService
                                .GetDeviceSettings(cancellationToken)
                                .ConfigureAwait(false);
                            candidate.DeviceSettings = _typeMapper
                                .Map<DeviceSettingsDto, DeviceSettingsCandidate>(dbdSettings);
                            // A failed method selection lookup skips Create. A missing conveyor
                            // value becomes its type's default through GetValueOrDefault, so
                            // creation still runs with that default.
                            var valOrDefaultConveyor = _methodSelection
                                .GetAsync(cancellationToken).Map(res => res.TestMethods.ConveyorTestLoad.Value)
                                .Bind(conveyorNum => 
                                    DynamicTestLoadDefinition.Create(candidate, _toleranceValidator, conveyorNum.GetValueOrDefault()));

                            // Check calls AddOrUpdateAsync only after a successful Create and
                            // passes the created definition on; a failed Create is returned
                            // without saving.
                            return await valOrDefaultConveyor
                                .Check(dtl =>
                                    _dynamicTestModelRepository.AddOrUpdateAsync(dtl, cancellationToken,
                                        true, false))
                                .ConfigureAwait(false);
                        })))
            .ConfigureAwait(false);
}
