/*
 * Serves as the base for equipment filters. It wires the derived class's filter fields to a single
 * filter-changed event and unwraps a list row into its DTO before the derived match test runs.
 * Setup must be called before any change is reported, and disposing unhooks the same fields.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.ViewModels;

using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Screens.SelectEquipment.Abstractions;

public abstract class EquipmentFilterViewModel<TEquipmentDto> : Engine.ViewModels.ViewModel, IEquipmentFilter
  where TEquipmentDto : EquipmentDto
{
  private bool _disposed;
  public ViewModelProperty<bool> HideInvalid { get; } = new(true);

  public event EventHandler<AfterChangeEventArgs>? OnFilterChanged;

  public void Setup() => this.AttachFieldsEvents();

  /// <summary>
  /// Anything that is not a row view model of the same DTO type is rejected, so it is filtered out.
  /// </summary>
  public bool IsMatch(object obj) => obj is EquipmentViewModel<TEquipmentDto> vm && this.IsMatch(vm.Dto);

  protected abstract IEnumerable<IChangeable> GetFilterFields();

  protected abstract bool IsMatch(TEquipmentDto equipment);

  private void InvokeOnFilterChanged(object? sender, AfterChangeEventArgs e) => this.OnFilterChanged?.Invoke(sender, e);

  private void AttachFieldsEvents()
  {
    this.GetFilterFields().ForEach(field => field.AfterChange += this.InvokeOnFilterChanged);
  }

  private void DetachFieldsEvents()
  {
    // This relies on GetFilterFields yielding the same instances it gave to Setup. New instances
    // would leave the original handlers attached.
    this.GetFilterFields().ForEach(field => field.AfterChange -= this.InvokeOnFilterChanged);
  }

  protected override void Dispose(bool disposing)
  {
    if (!this._disposed && disposing)
    {
      this.DetachFieldsEvents();
      this._disposed = true;
    }

    base.Dispose(disposing);
  }
}
