/*
 * Ensures a conditions essence exists for the certificate's current stage, with Final treated as
 * AsLeft. A new essence is created and saved only when the repository returns none; an existing
 * one is left untouched. The new essence takes its belt speeds and speed unit from a fallback
 * chain. For AsFound the source is spec data. For AsLeft it is the stored AsFound essence, then
 * spec data. For any stage, a stage default applies when nothing else produced a value.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.Initialize
{
    /// <summary>
    /// Handler returning Unit, so initializing a stage that already has an essence succeeds without
    /// changing it.
    /// </summary>
    public class InitializeConditionsCommandHandler
        : IRequestHandler<InitializeConditionsCommand, Result<Unit, IValidationState>>
    {
        private readonly IConditionsRepository _conditionsRepository;
        private readonly ICertificateReadModelRepository _certificateRepository;
        private readonly IAwiccSpecDataService       _specDataService;
        /// <summary>
        /// Null dependencies are rejected here, so Handle never runs without a repository or the
        /// spec data service.
        /// </summary>
        public InitializeConditionsCommandHandler(
            IConditionsRepository conditionsRepository,
            ICertificateReadModelRepository readModelCertificateRepository,
            IAwiccSpecDataService                 specDataService)
        {
            _conditionsRepository = conditionsRepository
                ?? throw new ArgumentNullException(nameof(conditionsRepository));
            _certificateRepository = readModelCertificateRepository
                ?? throw new ArgumentNullException(nameof(readModelCertificateRepository));
            _specDataService = specDataService
               ?? throw new ArgumentNullException(nameof(specDataService));
        }
        public async Task<Result<Unit, IValidationState>> Handle(InitializeConditionsCommand request, CancellationToken cancellationToken)
        {
            // The save sits inside the BindIf lambda, so AddOrUpdateElementAsync is called only
            // for a newly created essence. A failure from CreateEssence or from the save ends the
            // chain and is returned as the validation state.
            return await
                _certificateRepository
                    .GetCurrentStage(cancellationToken)
                    .Bind(stage => CertificateStage.Create(stage))
                    .Map(stage => stage == CertificateStage.Final
                        ? CertificateStage.AsLeft
                        : stage)               
                .Bind(stage => 
                    ValidationStateBuilder.AsUnit(
                    _conditionsRepository                
                        .GetAsync(stage, cancellationToken)
                        .BindIf(essence => essence == null,
                            _ => CreateEssence(stage)
                                .Check(essence =>
                                    _conditionsRepository.AddOrUpdateElementAsync(essence, cancellationToken, true)))))
                .ConfigureAwait(false);

            // Local function that starts from a successful null value and fills it in stages. In
            // the AsLeft branch, the first MapIf copies the stored AsFound speeds and unit when
            // that essence exists; the second MapIf runs only when the value is still null and
            // falls back to spec data. If GetConditions returns null, the value stays null and the
            // last BindIf calls CreateDefault. For example, Final becomes AsLeft, and with neither
            // an AsFound essence nor spec data, CreateDefault(AsLeft) is used. Other stages skip
            // both branches and go straight to CreateDefault.
            Task<Result<ConditionEssence, IValidationState>> CreateEssence(CertificateStage essenceStage) =>
                ValidationStateBuilder.Pure<ConditionEssence>(null)
                    // if the stage is AsFound or AsLeft and the essence is null,
                    // we need to create it with initial values specified in Spec data 
                    .BindIf(essenceStage == CertificateStage.AsFound, async _ =>
                        await _specDataService.GetConditions(cancellationToken)
                            .ConfigureAwait(false) is { } specData
                            ? ConditionEssence.CreateForAsFound(
                                specData.InboundBeltSpeed,
                                specData.OutboundBeltSpeed,
                                specData.NonMeasurableSpeedUnit)
                            : null)
                    .BindIf(essenceStage == CertificateStage.AsLeft, _ =>
                        _conditionsRepository
                            .GetAsync(CertificateStage.AsFound, cancellationToken)
                            .MapIf(essence => essence != null, 
                            essence => ConditionEssence.CreateForAsLeft(
                                essence.InboundBeltSpeed,
                                essence.OutboundBeltSpeed,
                                essence.NonMeasurableSpeedUnit))
                            .MapIf(e => e == null, async essence => 
                               await _specDataService.GetConditions(cancellationToken)
                                .ConfigureAwait(false) is { } specData
                                ? ConditionEssence.CreateForAsLeft(
                                    specData.InboundBeltSpeed,
                                    specData.OutboundBeltSpeed,
                                    specData.NonMeasurableSpeedUnit)
                                : null))
                    .BindIf(essence => essence == null,
                        _ => ConditionEssence.CreateDefault(essenceStage));
        }
    }
}
