/*
 * Shows the results of a dynamic reproducibility test (recommended correction factor, minimum and
 * maximum indication, and indication span) as bindable properties and turns them back into a
 * results DTO. Initialize(dto, token) sets the mass unit and whether the correction factor is
 * shown, copies the results through SetData, and then awaits the base token-only Initialize.
 * SetData can also be called alone to refresh the numbers without touching the unit or visibility.
 * CreateCommand reads the current property values back.
 */
using System;
using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.StateManager;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.Workflow.Screen;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.State;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;

namespace NorreRo.AWICC.Screens.DynamicReproducibility.ViewModel
{
  public class DynamicReproducibilityTestResultsViewModel : HubValidableModel, IScreenElement, IValidable, IChangeableElement, IInitializable
  {
    private bool _isDisposed;
    private readonly IMediator _mediator;
    private readonly IWorkflowStateHook _workflowStateHook;
    private readonly DynamicReproducibilityTranslations _translations;

    public ViewModelPropertyEx<decimal?> RecommendedCorrectionFactor { get; }
    public ViewModelPropertyEx<decimal> MinimumIndication { get; }
    public ViewModelPropertyEx<decimal> MaximumIndication { get; }
    public ViewModelPropertyEx<decimal> IndicationSpan { get; }

    public ViewModelProperty<string> MassUnitOfMeasure { get; } =
        new ViewModelProperty<string>(ViewModelPropertyOptions.Enabled);

    public ViewModelProperty<bool> ShowRecommendedCorrectionFactor { get; } =
        new ViewModelProperty<bool>(ViewModelPropertyOptions.Enabled);

    public DynamicReproducibilityTestResultsViewModel(ILogger logger, IMediator mediator, IWorkflowStateHook workflowStateHook,
        DynamicReproducibilityTranslations translations) : base(logger, translations)
    {
      // Each dependency is null-checked, so a missing one fails here with ArgumentNullException
      // rather than later during use.
      _translations = translations ?? throw new ArgumentNullException(nameof(translations));
      _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
      _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));

      RecommendedCorrectionFactor = new ViewModelPropertyEx<decimal?>(nameof(RecommendedCorrectionFactor), _translations, ViewModelPropertyOptions.Enabled);
      MinimumIndication = new ViewModelPropertyEx<decimal>(nameof(MinimumIndication), _translations, ViewModelPropertyOptions.Enabled);
      MaximumIndication = new ViewModelPropertyEx<decimal>(nameof(MaximumIndication), _translations, ViewModelPropertyOptions.Enabled);
      IndicationSpan = new ViewModelPropertyEx<decimal>(nameof(IndicationSpan), _translations, ViewModelPropertyOptions.Enabled);
    }
    public async Task Initialize(DynamicReproducibilityTestDto dto, CancellationToken cancellationToken)
    {
      if (dto == null)
      {
        throw new ArgumentNullException(nameof(dto));
      }

      MassUnitOfMeasure.Value = dto.DeviceInfo.MassUnitOfMeasure;
      // Both string comparisons must match exactly, because == on strings is ordinal and
      // case-sensitive. LMDC with Checkweigher gives true; LMDC with any other device type, or any
      // other method, gives false.
      ShowRecommendedCorrectionFactor.Value = dto.Setup.IndicationCollectMethod == IndicationCollectMethod.LMDC.Name 
                                              && dto.DeviceInfo.AutomaticDeviceType == AutomaticWeighingType.Checkweigher.Name;
      // The results are filled in before the awaited base Initialize(cancellationToken) runs, so
      // they are already set when it does.
      SetData(dto);

      await Initialize(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// This needs a non-null dto.Results as well as a non-null dto; a null Results throws
    /// NullReferenceException on the first read.
    /// </summary>
    public void SetData(DynamicReproducibilityTestDto dto)
    {
      if (dto == null)
      {
        throw new ArgumentNullException(nameof(dto));
      }

      IndicationSpan.Value = dto.Results.IndicationSpan;
      // The target is decimal?, so a factor missing from the DTO stays null instead of becoming 0.
      RecommendedCorrectionFactor.Value = dto.Results.RecommendedCorrectionFactor;
      MinimumIndication.Value = dto.Results.MinimumIndication;
      MaximumIndication.Value = dto.Results.MaximumIndication;
    }

    /// <summary>
    /// Takes a snapshot of the four current values; a null correction factor passes through as
    /// null.
    /// </summary>
    public DynamicReproducibilityTestResultsDto CreateCommand()
    {
      return new DynamicReproducibilityTestResultsDto
      {
        RecommendedCorrectionFactor = RecommendedCorrectionFactor.Value,
        MinimumIndication = MinimumIndication.Value,
        MaximumIndication = MaximumIndication.Value,
        IndicationSpan = IndicationSpan.Value,
      };
    }

    /// <summary>
    /// The flag only guards this class's own step; base.Dispose runs on every call.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (!_isDisposed)
      {
        _isDisposed = true;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Completes at once with true; nothing is written here.
    /// </summary>
    public Task<bool> Save(CancellationToken cancellationToken)
    {
      return Task.FromResult(true);
    }
  }
}
