/*
 * Wraps one equipment DTO as a selectable list row and re-raises changes of its selected flag as a
 * row event, with the row itself as sender.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.ViewModels;

using System;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

public class EquipmentViewModel<TEquipmentDto> : Engine.ViewModels.ViewModel
  where TEquipmentDto : EquipmentDto
{
  private bool _disposed;

  public EquipmentViewModel(TEquipmentDto dto)
  {
    this.Dto = dto ?? throw new ArgumentNullException(nameof(dto));
    // Rows whose equipment is in use or imported start disabled, and the selector's selection
    // handler ignores disabled rows.
    this.IsEnabled.Value = !dto.IsInUse && !dto.IsImported;
    this.IsSelected.AfterChange += this.SelectionChangedHandler;
  }

  public ViewModelProperty<bool> IsSelected { get; } = new ();

  public ViewModelProperty<bool> IsEnabled { get; } = new ();

  public TEquipmentDto Dto { get; }

  public event EventHandler<EventArgs>? SelectionChanged;

  private void SelectionChangedHandler(object? sender, AfterChangeEventArgs e) => this.SelectionChanged?.Invoke(this, EventArgs.Empty);

  protected override void Dispose(bool disposing)
  {
    if (!this._disposed && disposing)
    {
      // Unhooks the handler attached in the constructor, and does so only once.
      this.IsSelected.AfterChange -= this.SelectionChangedHandler;
      this._disposed = true;
    }

    base.Dispose(disposing);
  }
}
