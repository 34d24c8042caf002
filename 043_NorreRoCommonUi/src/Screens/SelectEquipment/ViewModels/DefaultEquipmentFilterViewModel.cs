/*
 * Filters equipment DTOs with three case-insensitive substring filters and one exact issue-date
 * filter. Each filter field is handed to the base class, which turns its changes into the
 * filter-changed event and passes each row's DTO to the match test below.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.ViewModels;

using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

public class DefaultEquipmentFilterViewModel : EquipmentFilterViewModel<EquipmentDto>
{
  public ViewModelProperty<string> EquipmentNumberFilter { get; } = new ();
  public ViewModelProperty<string> CertificateNumberFilter { get; } = new ();
  public ViewModelProperty<string> SupplierFilter { get; } = new ();
  public ViewModelProperty<DateTime?> DateOfIssueFilter { get; } = new ();

  protected override IEnumerable<IChangeable> GetFilterFields()
  {
    yield return this.EquipmentNumberFilter;
    yield return this.CertificateNumberFilter;
    yield return this.SupplierFilter;
    yield return this.DateOfIssueFilter;
  }

  protected override bool IsMatch(EquipmentDto equipment)
  {
    if (equipment is null) throw new ArgumentNullException(nameof(equipment));

    // Every non-blank filter must hold. An item whose field is null fails that filter, because the
    // null-conditional result compared with >= 0 is false. For example, supplier filter "ac"
    // matches "ACME" but not a null supplier. The date is compared with ==, so the time of day
    // must match as well.
    return (string.IsNullOrWhiteSpace(this.EquipmentNumberFilter) || equipment.EquipmentNumber?.IndexOf(this.EquipmentNumberFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
        && (string.IsNullOrWhiteSpace(this.CertificateNumberFilter) || equipment.CertificateNumber?.IndexOf(this.CertificateNumberFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
        && (string.IsNullOrWhiteSpace(this.SupplierFilter) || equipment.Supplier?.IndexOf(this.SupplierFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
        && (!this.DateOfIssueFilter.Value.HasValue || equipment.DateOfIssue == this.DateOfIssueFilter.Value);
  }
}
