/*
 * Acts as a dialog workspace around an equipment selector that a factory builds from the same
 * options. It shows a busy flag while the selector loads and closes with a true result through the
 * OK command. On any other close, it asks the selector to restore the preselected equipment before
 * the base close runs.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.ViewModels;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Application.Equipment.Queries;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System.Windows.Input;
using PRIRONOR.WPF.MVVM;
using System;
using ScreenElements.Pager;
using Screens.SelectEquipment.Abstractions;
using Screens.SelectEquipment.Options;

public class SelectEquipmentWorkspace : Engine.ViewModels.HubValidableWorkspaceModel, ISelectEquipmentWorkspace
{
  private readonly SelectEquipmentOptions _options;
  private ICommand? _okCommand;
  private bool _disposed;

  public ViewModelProperty<bool> IsBusy { get; } = new ();

  public SelectEquipmentWorkspace(
    ILogger logger,
    SelectEquipmentTranslations translation,
    SelectEquipmentOptions options,
    ISelectEquipmentViewModelFactory selectEquipmentFactory) : base(logger, translation)
  {
    this._options = options ?? throw new ArgumentNullException(nameof(options));
    // A null factory and a factory that returns null both end in ArgumentNullException.
    this.EquipmentSelector = selectEquipmentFactory?.Create(this._options) ?? throw new ArgumentNullException(nameof(selectEquipmentFactory));
  }

  public ISelectEquipmentViewModel EquipmentSelector { get; }

  public IEnumerable<EquipmentDto>? SelectedEquipment => this.EquipmentSelector.SelectedEquipment;

  /// <summary>
  /// The command is built once, on first read. It stays enabled while the selector reports a
  /// non-null selection, even an empty one.
  /// </summary>
  public ICommand OkCommand => this._okCommand ??= new RelayCommand(() => this.Close(true), () => this.SelectedEquipment != null);

  public override async Task Initialize(CancellationToken cancellationToken)
  {
    try
    {
      // No change events are raised, so the busy flag changes without marking the workspace as
      // edited; finally clears it even on failure or cancellation.
      this.IsBusy.SetValue(true, PRIRONOR.WPF.MVVM.ValueChangeEvents.None);
      await this.EquipmentSelector.Initialize(cancellationToken).ConfigureAwait(true);
    }
    finally
    {
      this.IsBusy.SetValue(false, PRIRONOR.WPF.MVVM.ValueChangeEvents.None);
    }
  }

  public void SetTitle(string title)
  {
    // Null, empty and whitespace-only titles are rejected.
    if (string.IsNullOrWhiteSpace(title))
    {
      throw new ArgumentException($"Parameter {nameof(title)} cannot be empty");
    }

    this.Title = PRIRONOR.WPF.MVVM.ChangeableString.Create(title);
  }

  protected override void Close(bool result)
  {
    // Only a result other than true restores the selection, so closing with OK keeps the user's
    // choices.
    if (!result)
    {
      this.EquipmentSelector.OnCancel();
    }

    base.Close(result);
  }

  protected override void Dispose(bool disposing)
  {
    if (!this._disposed && disposing)
    {
      this._disposed = true;
    }

    base.Dispose(disposing);
  }
}
