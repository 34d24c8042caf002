/*
 * Decides whether a balance equipment row passes four user-entered filters. Model type, equipment
 * number and certificate number are case-insensitive substring matches, and date of issue is an
 * exact match. A blank filter is ignored, and a row must pass every filter that is not blank.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.ViewModels.Balance
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;

    public class BalanceFilterViewModel : EquipmentFilterViewModel<BalanceEquipmentDto>
    {
        public ViewModelProperty<string> ModelTypeFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> EquipmentNumberFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<DateTime?> DateOfIssueFilter { get; } =
            new ViewModelProperty<DateTime?>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> CertificateNumberFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        /// <summary>
        /// Yields each of the four filter properties once. A property left out here would not reach
        /// the base class through this override.
        /// </summary>
        protected override IEnumerable<IChangeable> GetFilterFields()
        {
            yield return this.ModelTypeFilter;
            yield return this.EquipmentNumberFilter;
            yield return this.DateOfIssueFilter;
            yield return this.CertificateNumberFilter;
        }

        protected override bool IsMatch(BalanceEquipmentDto equipment)
        {
            if (equipment == null)
            {
                throw new ArgumentNullException(nameof(equipment));
            }

            // For example, ModelTypeFilter "ab" matches ModelType "XABY" because OrdinalIgnoreCase
            // finds it at index 1. A null row field makes ?. yield null, and null >= 0 is false,
            // so that row fails any non-blank text filter. The date test compares whole DateTime
            // values, time of day included.
            return (string.IsNullOrWhiteSpace(this.ModelTypeFilter) || equipment.ModelType?.IndexOf(this.ModelTypeFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(this.EquipmentNumberFilter) || equipment.EquipmentNumber?.IndexOf(this.EquipmentNumberFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (!this.DateOfIssueFilter.Value.HasValue || equipment.DateOfIssue == (DateTime?)this.DateOfIssueFilter)
                   && (string.IsNullOrWhiteSpace(this.CertificateNumberFilter) || equipment.CertificateNumber?.IndexOf(this.CertificateNumberFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}
