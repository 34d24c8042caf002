/*
 * Loads equipment of the configured type through the request courier, wraps each DTO as a row, and
 * keeps the rows in one collection. The collection's default view applies the injected filter, and
 * the display list is that view cut to the pager's current page. Selection starts from the
 * options' preselected equipment. After that, row selection events go through one handler that
 * keeps a single row selected unless multi-selection is on. Filter changes refresh the view and
 * the pager total, while page changes only re-read the display list.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.ViewModels;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using ScreenElements.Pager;
using ScreenElements.Pager.Models;
using Screens.SelectEquipment.Abstractions;
using Screens.SelectEquipment.Options;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Application.Equipment.Queries;
using PRIRONOR.WPF.MVVM;

public abstract class SelectEquipmentViewModel<TEquipmentDto> : Engine.ViewModels.HubValidableWorkspaceModel, ISelectEquipmentViewModel
  where TEquipmentDto : EquipmentDto
{
  protected readonly SelectEquipmentOptions _options;
  protected readonly IRequestCourier _courier;
  private bool _disposed;
  protected ObservableCollection<EquipmentViewModel<TEquipmentDto>> Equipment { get; } = new ();

  protected SelectEquipmentViewModel(
    SelectEquipmentOptions options,
    ILogger logger,
    SelectEquipmentTranslations translation,
    IEquipmentFilter filter,
    IPager pager,
    IRequestCourier courier) : base(logger, translation)
  {
    this._options = options ?? throw new ArgumentNullException(nameof(options));
    this._courier = courier ?? throw new ArgumentNullException(nameof(courier));
    this.Filter = filter ?? throw new ArgumentNullException(nameof(filter));
    this.Pager = pager ?? throw new ArgumentNullException(nameof(pager));

    // The view asks the filter about each row on every refresh, so the predicate is set once here
    // and later filter changes only need a Refresh.
    this.EquipmentView.Filter = this.Filter.IsMatch;
    this.Pager.AfterChange += this.PageChanged;
  }

  /// <summary>
  /// This includes rows hidden by the filter or on other pages, because it reads the whole
  /// collection rather than the view.
  /// </summary>
  public IEnumerable<EquipmentDto> SelectedEquipment => this.Equipment.Where(vm => vm.IsSelected).Select(vm => vm.Dto);

  public IPager Pager { get; }

  public IEquipmentFilter Filter { get; }

  protected System.ComponentModel.ICollectionView EquipmentView => System.Windows.Data.CollectionViewSource.GetDefaultView(this.Equipment);

  /// <summary>
  /// Recomputed on every read: the filtered rows in view order, then the pager's slice of them.
  /// </summary>
  public IEnumerable<EquipmentViewModel<TEquipmentDto>> EquipmentDisplay => this.EquipmentView.OfType<EquipmentViewModel<TEquipmentDto>>().Page(this.Pager);

  public int SelectedCount => this.Equipment.Where(e => e.IsSelected).Count();

  public bool IsMultiSelection => this._options.MultiSelection;

  public override async Task Initialize(CancellationToken cancellationToken)
  {
    // ConfigureAwait(true) resumes on the captured context, so the collection and bindings below
    // are changed there.
    var result = await this._courier.Send(new GetEquipmentQuery<TEquipmentDto>(this._options.EquipmentType), cancellationToken).ConfigureAwait(true);

    result.TapError(errors => this.RegisterNotifiedResult(errors))
      .Tap(response =>
      {
        this.Equipment.AddRange(response.Select(this.ToEquipmentViewModel));
        // Selection is set before row events are attached, so the preselection does not pass
        // through the single-selection handler.
        this.SetSelectedEquipment();
        this.AttachFilterEvents();
        this.AttachEquipmentEvents();
        this.Filter.Setup();
        this.RefreshDevicesCollection();
      });
  }

  public void OnCancel()
  {
    // Resets every row to the options' preselection. Row events are attached by then, so each
    // change runs through the selection handler.
    this.SetSelectedEquipment();
  }

  private void PageChanged(object? sender, AfterChangeEventArgs e) => this.RaisePropertyChanged(nameof(EquipmentDisplay));

  private void SelectEquipment(EquipmentViewModel<TEquipmentDto> item)
  {
    this.Equipment.First(eq => eq == item).IsSelected.Value = true;
    this.RaisePropertyChanged(nameof(this.SelectedCount));
  }

  private void UnSelectEquipment(EquipmentViewModel<TEquipmentDto> item)
  {
    this.Equipment.First(eq => eq == item).IsSelected.Value = false;
    this.RaisePropertyChanged(nameof(this.SelectedCount));
  }

  private void OnItemSelectionChanged(object? sender, EventArgs e)
  {
    // Disabled rows are skipped, so their selection change neither updates the count nor clears
    // other rows.
    if (sender is not EquipmentViewModel<TEquipmentDto> vm || !vm.IsEnabled.Value)
    {
      return;
    }

    if (!vm.IsSelected.Value)
    {
      this.UnSelectEquipment(vm);
      return;
    }

    this.SelectEquipment(vm);

    if (!this._options.MultiSelection)
    {
      // In single mode, every other item is cleared without change events, which keeps this
      // handler from running again for each one.
      this.Equipment.Where(eq => eq != vm).ForEach(toBeUnselected =>
      {
        toBeUnselected.IsSelected.SetValue(false, ValueChangeEvents.None);
      });

      this.RaisePropertyChanged(nameof(this.SelectedCount));
    }
  }

  private void RunFiltering(object? sender, AfterChangeEventArgs e) => this.RefreshDevicesCollection();

  private void RefreshDevicesCollection()
  {
    this.EquipmentView.Refresh();
    // The total is the filtered count, so with 10 items and 3 matching the pager reports
    // 3 records.
    this.Pager.SetTotalRecords(this.EquipmentView.OfType<EquipmentViewModel<TEquipmentDto>>().Count());

    this.RaisePropertyChanged(nameof(EquipmentDisplay));
  }

  private void AttachFilterEvents()
  {
    this.Filter.OnFilterChanged += this.RunFiltering;
  }

  private void DetachFilterEvents()
  {
    this.Filter.OnFilterChanged -= this.RunFiltering;
  }

  private void AttachEquipmentEvents() => this.Equipment.ForEach(e => e.SelectionChanged += this.OnItemSelectionChanged);

  private void DetachEquipmentEvents() => this.Equipment.ForEach(e => e.SelectionChanged -= this.OnItemSelectionChanged);

  private void SetSelectedEquipment()
  {
    this.Equipment.ForEach(vm =>
    {
      // Rows are matched by Id only. With no preselected equipment, every row ends up unselected.
      vm.IsSelected.Value = this._options.SelectedEquipment.Any(dto => vm.Dto.Id == dto.Id);
    });
  }

  private EquipmentViewModel<TEquipmentDto> ToEquipmentViewModel(TEquipmentDto e)
  {
    var eqKey = this._options.SelectedEquipment.FirstOrDefault(eqKey => eqKey.Id == e.Id);
    // The DTO is a record, copied with the in-use and imported flags taken from the matching
    // preselected entry. Rows that are not preselected get false for both. For example, a
    // preselected Id 7 marked in use yields a disabled row.
    var toReturn = e with
    {
      IsInUse = eqKey?.IsInUse ?? false,
      IsImported = eqKey?.IsImported ?? false,
    };

    return new EquipmentViewModel<TEquipmentDto>(toReturn);
  }

  protected override void Dispose(bool disposing)
  {
    if (!this._disposed && disposing)
    {
      this._disposed = true;
      // The flag is set first. Then handlers are removed from the rows and the filter, and the
      // filter is disposed, which also unhooks its fields.
      this.DetachEquipmentEvents();
      this.DetachFilterEvents();
      this.Filter.Dispose();
    }

    base.Dispose(disposing);
  }
}
