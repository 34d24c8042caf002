/*
 * Lets the user pick weights from the available weight sets until their nominal total equals a
 * test load. Initialize fetches the selected weight sets, wraps each one in a model and subscribes
 * to every weight's SelectionChanged, then reapplies the original selection. Each selection change
 * adds or subtracts that weight's nominal value in SelectedLoad and updates SelectedLookupWeights.
 * It then enables selection only for weights that still fit into RemainingLoad. SelectedLoad is
 * valid only when it equals TestLoad, and the OK command needs that together with a writable
 * state. Pinning and SwitchTestLoad change which weights can be edited.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.WPF.MVVM.Validators;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;

namespace NorreRo.CommonUi.Screens.TestLoadLookup.ViewModel
{
  public class TestLoadLookupWorkspace : HubValidableWorkspaceModel, ITestLoadLookupWorkspace
   {
    private readonly IRequestCourier _courier;

    private readonly ILookupWeightModelFactory _weightModelFactory;

    private readonly IWeightUnitConversion _weightUnitConversion;

    private readonly ITestLoadLookupDialogService _testLoadLookupService;

    private readonly IPrecisionProvider _precisionProvider;

    private readonly GetSelectedWeightSetsQuery _getSelectedWeightSetsQuery;

    private bool _isReadonly;

    private RelayCommand _revertSelectionCommand;

    private RelayCommand _okCommand;

    /// <summary>
    /// These are the weight ids that RevertSelection restores. SwitchTestLoad replaces them.
    /// </summary>
    private WeightId[] _originalSelectedWeights;

    private RelayCommand _pinCommand;

    private bool _isDisposed;


    public ViewModelProperty<decimal> TestLoad { get; } =
      new ViewModelProperty<decimal>();

    public MassUnitOfMeasure TestLoadUoM { get; private set; }

    public NumericViewModelProperty<decimal> SelectedLoad { get; } =
      new NumericViewModelProperty<decimal>();

    /// <summary>
    /// For example, a test load of 10 with 7.5 selected leaves 2.5. A null SelectedLoad counts as
    /// 0, and the result goes negative if the selection overshoots.
    /// </summary>
    public decimal RemainingLoad => TestLoad.Value - SelectedLoad.Value.GetValueOrDefault();

    public ViewModelProperty<bool> ShowCorrectOnly { get; } =
      new ViewModelProperty<bool>();

    public ICommand RevertSelectionCommand
    {
      get
      {
        // The command is built once, and its CanExecute reads _isReadonly on every check, so a
        // later SwitchTestLoad takes effect without rebuilding it.
        return _revertSelectionCommand ?? (_revertSelectionCommand = new RelayCommand(
        RevertSelection, 
        () => !_isReadonly));
      }
    }

    public ICommand OkCommand
    {
      get
      {
        // Result is set before Close, so code that reads Result after the dialog closes sees true.
        return _okCommand ?? (_okCommand = new RelayCommand(
        () => 
        {
          Result = true;
          Close(true);
        }, () => IsValid && !_isReadonly));
      }
    }
    
    /// <summary>
    /// The ids come in the order the weights were selected, because SelectedLookupWeights is
    /// appended to on each selection.
    /// </summary>
    public IEnumerable<WeightId> SelectedWeights => 
      SelectedLookupWeights.Select(w => w.Dto.WeightId);

    public ObservableCollection<LookupWeightModel> SelectedLookupWeights { get; } = 
      new ObservableCollection<LookupWeightModel>();
    
    public ObservableCollection<LookupWeightSetModel> AvailableLookupWeightSets { get; } = 
      new ObservableCollection<LookupWeightSetModel>();

    public ViewModelProperty<bool> IsPinned { get; private set; } =
      new ViewModelProperty<bool>();

    public ICommand PinCommand => _pinCommand ??
      (_pinCommand = new RelayCommand(OnIsPinnedChanged, IsPinnable));

    public bool IsPinnable => _testLoadLookupService.CanPinDialog;

    public bool Result { get; private set; }

    public TestLoadLookupWorkspace(
      ILogger logger,
      IRequestCourier courier,
      TestLoadLookupTranslations translation,
      ILookupWeightModelFactory weightModelFactory,
      IWeightUnitConversion weightUnitConversion,
      IPrecisionProvider precisionProvider,
      ITestLoadLookupDialogService testLoadLookupService,
      GetSelectedWeightSetsQuery getWeightSetsQuery,
      decimal testLoad,
      MassUnitOfMeasure testLoadUoM,
      bool isReadonly,
      IEnumerable<WeightId> originalSelectedWeights = null)
      : base(logger, translation)
    {
      Title = ChangeableString.Create(translation, x => x.Title);

      _courier = courier ?? throw new ArgumentNullException(nameof(courier));
      _weightModelFactory = weightModelFactory ?? throw new ArgumentNullException(nameof(weightModelFactory));
      _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
      _testLoadLookupService = testLoadLookupService ?? throw new ArgumentNullException(nameof(testLoadLookupService));
      _precisionProvider = precisionProvider ?? throw new ArgumentNullException(nameof(precisionProvider));
      _getSelectedWeightSetsQuery = getWeightSetsQuery ?? throw new ArgumentNullException(nameof(getWeightSetsQuery));

      _isReadonly = isReadonly;

      TestLoad.Value = testLoad;
      TestLoadUoM = testLoadUoM;

      // A null list becomes an empty array, so RevertSelection can always search it.
      _originalSelectedWeights = (originalSelectedWeights ?? Enumerable.Empty<WeightId>()).ToArray();

      // The rule uses exact equality, so the rounded running sum has to match TestLoad exactly,
      // digit for digit.
      SelectedLoad.Must(x => x == TestLoad.Value, ChangeableString.Create(translation, x => x.SelectedLoadInvalid));

      ShowCorrectOnly.AfterChange += ShowCorrectOnlyOnAfterChange;

      AddValidables(SelectedLoad);
    }

    private void ShowCorrectOnlyOnAfterChange(object sender, EventArgs e)
    {
      foreach (var weightSet in AvailableLookupWeightSets)
      {
        weightSet.ShowCorrectOnly.Value = ShowCorrectOnly.Value;
      }
    }

    private void OnIsPinnedChanged()
    {
      // The pin toggles on each call. While pinned, every weight is disabled even if the workspace
      // itself is writable. Unpinning falls back to _isReadonly alone.
      IsPinned.Value = !IsPinned.Value;

      SetReadOnlyState(_isReadonly || IsPinned.Value);

      if (IsPinned.Value)
      {
        _testLoadLookupService.PinDialog();
      }
      else
      {
        _testLoadLookupService.UnpinDialog();
      }
    }

    public void SwitchTestLoad(ITestLoad testLoad)
    {
      if (testLoad == null)
      {
        throw new ArgumentNullException(nameof(testLoad));
      }

      TestLoad.Value = testLoad.TestLoad.TestLoad.OriginalValue;
      _isReadonly = testLoad.IsReadonly;

      // A null UsedWeights list means the new test load starts with no selection.
      _originalSelectedWeights = (testLoad.TestLoad.UsedWeights ?? Enumerable.Empty<WeightId>()).ToArray();

      // The selection is reverted to the new load's weights first; read-only state is then applied
      // to the weights of every set.
      RevertSelection();
      SetReadOnlyState(_isReadonly || IsPinned.Value);
    }

    public override async Task Initialize(CancellationToken cancellationToken)
    {
      var result = await _courier
        .Send(_getSelectedWeightSetsQuery, cancellationToken)
        .ConfigureAwait(false);

      // Tap runs only for a successful result. A failed query leaves both lists empty and does not
      // revert anything.
      result.Tap(response =>
      {
        foreach (var weightSet in response.WeightSets.Value)
        {
          AddWeightSet(_weightModelFactory.CreateWeightSetModel(weightSet, TestLoadUoM));
        }

        RaisePropertyChanged(nameof(AvailableLookupWeightSets));
        // The revert runs after every set has been added, so original weights from any set can be
        // found.
        RevertSelection();
      });
    }

    private void SetReadOnlyState(bool readOnly)
    {
      foreach (var weightSet in AvailableLookupWeightSets)
      {
        foreach (var weight in weightSet.Weights)
        {
          weight.IsEnabled.Populate(!readOnly);
        }
      }
    }

    private void AddWeightSet(LookupWeightSetModel weightSet)
    {
      AvailableLookupWeightSets.Add(weightSet);

      foreach (var weight in weightSet.Weights)
      {
        weight.IsEnabled.Populate(!_isReadonly);
        weight.SelectionChanged += WeightSelectionChanged;
      }
    }

    private void WeightSelectionChanged(object sender, EventArgs e)
    {
      var weightModel = (LookupWeightModel) sender;

      // For example, with 5 already selected, selecting a 2 weight gives 7 and deselecting it
      // gives 3. Weight values are already converted to the load's unit.
      var load = SelectedLoad.Value.GetValueOrDefault() + 
        (weightModel.IsSelected ? weightModel.NominalInLoadUom : -weightModel.NominalInLoadUom);

      // The sum is rounded to the provider's maximum weight precision before it is stored. That
      // keeps it comparable with TestLoad in the exact-equality rule.
      SelectedLoad.Value = load.RoundToMaxPrecision(_precisionProvider.WeightMaxPrecision)
        .FractionalTruncateInsignificantDigits();

      if (weightModel.IsSelected)
      {
        SelectedLookupWeights.Add(weightModel);
      }
      else
      {
        SelectedLookupWeights.Remove(weightModel);
      }

      // Selectability is recomputed after both SelectedLoad and the list have been updated, so
      // RemainingLoad is current.
      ToggleSelectableWeights();
    }

    private void ToggleSelectableWeights()
    {
      foreach (var weightSet in AvailableLookupWeightSets)
      {
        // Only unselected weights are checked; selected ones keep their current IsSelectable
        // value. For example, with 2.5 remaining, an unselected 5 weight becomes unselectable and
        // a 2 weight stays selectable.
        foreach (var weight in weightSet.Weights.Where(w => !w.IsSelected))
        {
          weight.IsSelectable.Value = weight.NominalInLoadUom <= RemainingLoad;
        }

        // Each set is refreshed even when none of its weights changed.
        weightSet.Refresh();
      }
    }

    private void RevertSelection()
    {
      // The current selection is emptied before the original ids are marked, so earlier picks do
      // not survive the revert.
      ClearSelection();
      ToggleSelectableWeights();

      foreach (var weightModel in AvailableLookupWeightSets.SelectMany(ws => ws.Weights))
      {
        // Matching uses == on WeightId, so a duplicate id in the original list still marks the
        // weight only once.
        weightModel.IsSelected.Value = _originalSelectedWeights.Any(ow => ow == weightModel.Dto.WeightId);
      }
    }

    private void ClearSelection()
    {
      // ToArray takes a snapshot, since a deselection can remove items from SelectedLookupWeights
      // through WeightSelectionChanged while the loop runs.
      foreach (var weight in SelectedLookupWeights.ToArray())
      {
        weight.IsSelected.Value = false;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (!_isDisposed)
      {
        if (disposing)
        {
          // The validable is removed and the event handlers are detached, so the weight models and
          // ShowCorrectOnly no longer hold this workspace through its handlers.
          RemoveValidables(SelectedLoad);

          foreach (var weightSet in AvailableLookupWeightSets)
          {
            foreach (var weight in weightSet.Weights)
            {
              weight.SelectionChanged -= WeightSelectionChanged;
            }
          }

          ShowCorrectOnly.AfterChange -= ShowCorrectOnlyOnAfterChange;
        
          SelectedLoad?.Dispose();
        }

        // The flag makes a repeated Dispose skip the cleanup, while the base Dispose is still
        // called every time.
        _isDisposed = true;
      }

      base.Dispose(disposing);
    }
  }
}
