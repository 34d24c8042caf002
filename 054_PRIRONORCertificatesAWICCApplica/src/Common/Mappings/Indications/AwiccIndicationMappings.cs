/*
 * Builds indication DTOs (state, summary, value-change and range-switch) from an AwiccIndication,
 * the range list of one conveyor and the test-method read model. Public overloads that take a
 * conveyor number first load ranges from the certificate repository, then hand off to overloads
 * that take ranges directly. Those overloads combine the indication service's range and
 * editability checks with the type mapper's output. Repository results travel through
 * CSharpFunctionalExtensions Result chains, so a failed lookup is returned as the IValidationState
 * error and the later Bind or Map steps do not run. The range-switch state is computed in one
 * place and reused by the state, summary and value-change mappings.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Mappings.Indications
{
  public sealed class AwiccIndicationMappings
  {
    private readonly ICertificateRepository _certRepository;
    private readonly IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;
    private readonly IAwiccIndicationService _indicationService;
    private readonly ITypeMapper _mapper;

    /// <summary>
    /// Every dependency is required, so a null argument fails here at construction rather than at
    /// first use.
    /// </summary>
    public AwiccIndicationMappings(
      ICertificateRepository certRepository,
      IMethodSelectionReadModelRepository methodSelectionReadModelRepository,
      IAwiccIndicationService indicationService,
      ITypeMapper mapper)
    {
      _certRepository = certRepository ?? throw new ArgumentNullException(nameof(certRepository));
      _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
      _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
      _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
    }

    public Task<Result<IndicationStateDto, IValidationState>> MapState(
      AwiccIndication indication,
      int conveyorNumber,
      CancellationToken cancellationToken)
    {
      // If the range lookup fails, Bind skips the ranges-based MapState and the lookup's error
      // becomes the result.
      return _certRepository
        .GetRangeListForConveyor(conveyorNumber, cancellationToken)
        .Bind(ranges => MapState(indication, ranges, cancellationToken));
    }

    /// <summary>
    /// Loads the test-method read model on every call; only its IndicationCollectMethod is used, so
    /// editability depends on configuration, not on the indication itself. The DTO is converted
    /// implicitly into a successful Result.
    /// </summary>
    public async Task<Result<IndicationStateDto, IValidationState>> MapState(
      AwiccIndication indication,
      RangeList ranges,
      CancellationToken cancellationToken)
    {
      var methods = await _methodSelectionReadModelRepository
        .GetTestMethodsReadModelAsync(cancellationToken)
        .ConfigureAwait(false);

      return new IndicationStateDto(
        _indicationService.IsManualEditable(methods.IndicationCollectMethod),
        _mapper.Map<AwiccIndication, IndicationConfirmationStateDto>(indication),
        MapRangeSwitchState(indication, ranges));
    }

    /// <summary>
    /// Takes an already loaded read model so a batch can share one load instead of fetching it once
    /// per indication.
    /// </summary>
    private IndicationStateDto MapState(
      AwiccIndication indication,
      RangeList ranges,
      Domain.Context.MethodSelections.ReadModels.TestMethodsReadModel methods)
    {
      return new IndicationStateDto(
        _indicationService.IsManualEditable(methods.IndicationCollectMethod),
        _mapper.Map<AwiccIndication, IndicationConfirmationStateDto>(indication),
        MapRangeSwitchState(indication, ranges));
    }

    public Task<Result<IndicationSummaryDto, IValidationState>> MapSummary(
      AwiccIndication indication,
      int conveyorNumber,
      CancellationToken cancellationToken)
    {
      // Reuses the conveyor-based state mapping and only adds the mapped indication, so a failed
      // state lookup also fails the summary.
      return MapState(indication, conveyorNumber, cancellationToken)
        .Map(state => new IndicationSummaryDto(
          _mapper.Map<AwiccIndication, IndicationDto>(indication),
          state));
    }

    public Task<Result<IEnumerable<IndicationSummaryDto>, IValidationState>> MapSummary(
      IEnumerable<AwiccIndication> indications,
      int conveyorNumber,
      CancellationToken cancellationToken)
    {
      // Ranges are read from the certificate's device conveyors, picking the first conveyor whose
      // Number matches.
      return _certRepository.GetAsync(cancellationToken)
        .Map(cert => cert.Device.Conveyors.FirstOrDefault(c => c.Number == conveyorNumber).Ranges)
        .Map(async ranges =>
        {
          // Loaded once for the whole batch: for three indications there is one certificate fetch,
          // one read-model fetch and three summaries.
          var methods = await _methodSelectionReadModelRepository
            .GetTestMethodsReadModelAsync(cancellationToken)
            .ConfigureAwait(false);

          return (ranges, methods);
        })
        .Map(x => indications.Select(
          indication => new IndicationSummaryDto(
            _mapper.Map<AwiccIndication, IndicationDto>(indication),
            MapState(indication, x.ranges, x.methods))));
    }

    public Task<Result<IndicationValueChangeResultDto, IValidationState>> MapValueChange(
      AwiccIndication indication,
      int conveyorNumber,
      CancellationToken cancellationToken)
    {
      // Uses the same conveyor lookup as the batch summary, not GetRangeListForConveyor.
      return _certRepository.GetAsync(cancellationToken)
        .Map(cert => cert.Device.Conveyors.FirstOrDefault(c => c.Number == conveyorNumber).Ranges)
        .Map(ranges => MapValueChange(indication, ranges));
    }

    /// <summary>
    /// Flattens the indication's own fields and the two range flags into one result, leaving out
    /// the editability and confirmation state.
    /// </summary>
    private IndicationValueChangeResultDto MapValueChange(AwiccIndication indication, RangeList ranges)
    {
      var rangeState = MapRangeSwitchState(indication, ranges);

      return new IndicationValueChangeResultDto(
        indication.Id.Id,
        indication.Value,
        indication.Position,
        indication.Confirmed,
        indication.Timestamp,
        rangeState.CanUseNextRangeReadability,
        rangeState.CanUsePreviousRangeReadability);
    }

    public Task<Result<IndicationRangeSwitchStateDto, IValidationState>> MapRangeSwitchState(
      AwiccIndication indication,
      int conveyorNumber,
      CancellationToken cancellationToken)
    {
      return _certRepository
        .GetRangeListForConveyor(conveyorNumber, cancellationToken)
        .Map(ranges => MapRangeSwitchState(indication, ranges));
    }

    /// <summary>
    /// The single place where both range flags are computed, and every other mapping builds on it;
    /// each flag comes straight from the indication service for this indication and range list.
    /// </summary>
    public IndicationRangeSwitchStateDto MapRangeSwitchState(AwiccIndication indication, RangeList ranges)
    {
      return new IndicationRangeSwitchStateDto(
        _indicationService.CanUseNextRangeReadability(indication, ranges),
        _indicationService.CanUsePreviousRangeReadability(indication, ranges));
    }
  }
}
