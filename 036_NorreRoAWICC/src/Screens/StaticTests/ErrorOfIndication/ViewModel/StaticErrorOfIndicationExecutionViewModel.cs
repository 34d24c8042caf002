/*
 * Holds the per-indication view models for the execution step of a static error-of-indication test
 * and reports whether the step is valid, enabled and has tolerances. Initialize stores the mass
 * unit and builds the list from the test DTO. RecreateIndications releases the current items and
 * builds new ones, and SetData later pushes stateful values into the matching items by id. Each
 * item is made by the injected factory, gets the observer attached, is hooked for focus and
 * registered as a notifiable; ReleaseIndications undoes those steps on rebuild and on disposal.
 * SetData and RecreateIndications work on the existing list, so a list must have been built first.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.AWICC.Screens.CommonElements.Indications;
using NorreRo.AWICC.Screens.CommonElements.Indications.Factories;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.AWICC.Screens.StaticTests.ErrorOfIndication.ViewModel
{
  public class StaticErrorOfIndicationExecutionViewModel : HubValidableModel, IScreenElement, IInitializable
  {
    #region Fields

    private readonly IRequestCourier _requestCourier;
    private readonly IWorkflowStateHook _workflowStateHook;
    private readonly IDomainEventSubscriptionManager _subscriptionManager;
    private readonly StaticErrorOfIndicationTranslations _translations;
    private IIndicationViewModelFactory _indicationFactory;
    private bool _isDisposed;
    /// <summary>
    /// Set by Initialize and passed to every indication created after it; items created before
    /// Initialize receive null.
    /// </summary>
    private string _massUnitOfMeasure;

    #endregion Fields

    #region Propeties

    /// <summary>
    /// True only when the list exists, every item is both valid and confirmed, and the base
    /// validation passes; an empty list satisfies All, so zero indications count as valid if the
    /// base agrees.
    /// </summary>
    public override bool IsValid => Indications.Value != null && Indications.Value.All(x => x.IsValid && x.IsConfirmed) && base.IsValid;

    /// <summary>
    /// Re-raised with the same arguments whenever any indication in the list reports focus, with
    /// this view model as the sender.
    /// </summary>
    internal event EventHandler<StaticEOITestLoadFocusChangedArgs> FocusChanged;

    public ViewModelProperty<ObservableCollection<StaticEOIIndicationViewModel>> Indications { get; } = new ViewModelProperty<ObservableCollection<StaticEOIIndicationViewModel>>(ViewModelPropertyOptions.Monitored);

    public ViewModelProperty<bool> IsEnabled { get; } = new ViewModelProperty<bool>(true, ViewModelPropertyOptions.Monitored);

    public ViewModelProperty<bool> HasTolerance { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.Monitored);

    #endregion Propeties

    #region Constructors

    public StaticErrorOfIndicationExecutionViewModel(Castle.Core.Logging.ILogger logger, IRequestCourier requestCourier, IWorkflowStateHook workflowStateHook, IDomainEventSubscriptionManager subscriptionManager, StaticErrorOfIndicationTranslations translations, IIndicationViewModelFactory indicationFactory)
      : base(logger, translations)
    {
      _translations = translations ?? throw new ArgumentNullException(nameof(translations));
      _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
      _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
      _subscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));
      _indicationFactory = indicationFactory ?? throw new ArgumentNullException(nameof(indicationFactory));
    }

    #endregion

    #region Methods

    public StaticEOIIndicationViewModel CreateIndicationVm(SEOIIndicationSummaryDto indicationDto, IIndicationObserver indicationObserver)
    {
      if (indicationDto == null)
        throw new ArgumentNullException(nameof(indicationDto));

      // The mass unit is read at creation time, so a later unit change reaches existing items only
      // after they are rebuilt.
      var vm = _indicationFactory.CreateForStaticEOIIndication(indicationDto.Value, indicationDto.State, _massUnitOfMeasure, _translations);
      vm.AttachObserver(indicationObserver);

      return vm;
    }

    public void RecreateIndications(IReadOnlyCollection<SEOIIndicationSummaryDto> indications, IIndicationObserver indicationObserver)
    {
      // Release must come before clearing because it walks Indications.Value; clearing first would
      // leave the old items hooked for focus, registered as notifiables and never returned to the
      // factory.
      ReleaseIndications();

      Indications.Value.Clear();
      CreateIndicationList(indications, indicationObserver);
    }

    public void CreateIndicationList(IReadOnlyCollection<SEOIIndicationSummaryDto> indications, IIndicationObserver indicationObserver)
    {
      if (indications == null)
        throw new ArgumentNullException(nameof(indications));

      var vmList = new List<StaticEOIIndicationViewModel>();

      foreach (var indication in indications)
      {
        var vm = CreateIndicationVm(indication, indicationObserver);

        vm.FocusReceived += Indication_FocusReceived;

        AddNotifiables(vm);

        vmList.Add(vm);
      }

      // The collection is assigned once, after all items are built, instead of being filled item
      // by item.
      Indications.Value = new ObservableCollection<StaticEOIIndicationViewModel>(vmList);

      // True when at least one item has an MPE value; for example, three items with an MPE on only
      // one gives true, and an empty list gives false.
      HasTolerance.Value = Indications.Value.Any(d => d.MPE.Value != null);
    }

    private void Indication_FocusReceived(object sender, StaticEOITestLoadFocusChangedArgs e)
    {
      FocusChanged?.Invoke(this, e);
    }

    internal Result<Unit, IValidationState> SetData(IEnumerable<SEOIIndicationStateDto> statefullIndications, bool isEnabled)
    {
      IsEnabled.Value = isEnabled;

      // Each DTO is matched on Value.Id against IndicationId and the first match is used; an id
      // with no matching item makes FirstOrDefault return null and the call throws, so every id
      // must already be in the list.
      foreach (var indication in statefullIndications)
        Indications.Value.FirstOrDefault(c => c.IndicationId == indication.Value.Id).SetData(indication);

      HasTolerance.Value = Indications.Value.Any(d => d.MPE.Value != null);

      // The result is always a pure validation state; nothing from the loop is reported through
      // it.
      return ValidationStateBuilder.Pure();
    }

    #endregion Methods

    #region Implementation of IScreenElement

    public async Task Initialize(SEOITestDto dto, IIndicationObserver indicationObserver, string massUnitOfMeasure)
    {
      if (dto == null)
        throw new ArgumentNullException(nameof(dto));

      _massUnitOfMeasure = massUnitOfMeasure;

      CreateIndicationList(dto.Execution.Indications, indicationObserver);

      // Awaits an already completed task, so the method finishes synchronously once the list is
      // built.
      await Task.CompletedTask.ConfigureAwait(false);
    }

    /// <summary>
    /// The execution step keeps nothing of its own to persist and always reports success.
    /// </summary>
    public Task<bool> Save(CancellationToken cancellationToken)
    {
      return Task.FromResult(true);
    }

    #endregion

    #region IDisposable implementation

    protected override void Dispose(bool disposing)
    {
      // The guard makes unsubscribing and releasing run at most once, while base.Dispose still
      // runs on every call.
      if (!_isDisposed)
      {
        if (disposing)
        {
          _subscriptionManager.UnsubscribeAllSubscriptions(this);
          ReleaseIndications();
        }

        _isDisposed = true;
      }

      base.Dispose(disposing);
    }

    private void ReleaseIndications()
    {
      // The list is null when no list was ever built, so releasing, and disposal, then skip this
      // loop.
      if (Indications.Value == null)
        return;

      foreach (var indicationVm in Indications.Value)
      {
        indicationVm.FocusReceived -= Indication_FocusReceived;
        _indicationFactory.Release(indicationVm);

        RemoveNotifiables(indicationVm);
      }
    }

    #endregion IDisposable implementation
  }
}
