/*
 * Filters resistor box rows on equipment number, certificate number and supplier as
 * case-insensitive substrings. Certified value is typed as text and must parse, under the current
 * culture, to a number equal to the row's CertifiedValue. Blank filters are skipped, and a row
 * must satisfy every remaining filter.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.ViewModels.ResistorBox
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;

    public class ResistorBoxFilterViewModel : EquipmentFilterViewModel<ResistorBoxEquipmentDto>
    {
        public ViewModelProperty<string> EquipmentNumberFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> CertificateNumberFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> SupplierFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> CertifiedValueFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        /// <summary>
        /// Yields all four filter properties once each.
        /// </summary>
        protected override IEnumerable<IChangeable> GetFilterFields()
        {
            yield return this.EquipmentNumberFilter;
            yield return this.CertificateNumberFilter;
            yield return this.SupplierFilter;
            yield return this.CertifiedValueFilter;
        }

        protected override bool IsMatch(ResistorBoxEquipmentDto equipment)
        {
            if (equipment == null)
            {
                throw new ArgumentNullException(nameof(equipment));
            }

            // The certified-value text is parsed once per row check. When parsing fails,
            // certifiedValue stays 0 and hasCertifiedValue keeps it out of the comparison.
            var hasCertifiedValue = decimal.TryParse(this.CertifiedValueFilter, out var certifiedValue);

            // For example, CertifiedValueFilter "100" accepts rows whose CertifiedValue equals
            // 100. The text "1k" is non-blank but unparsable, so every row is rejected. A null
            // EquipmentNumber, CertificateNumber or Supplier fails its non-blank filter because
            // null >= 0 is false.
            return (string.IsNullOrWhiteSpace(this.EquipmentNumberFilter)
                    || equipment.EquipmentNumber?.IndexOf(this.EquipmentNumberFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(this.CertificateNumberFilter)
                       || equipment.CertificateNumber?.IndexOf(this.CertificateNumberFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(this.SupplierFilter)
                       || equipment.Supplier?.IndexOf(this.SupplierFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(this.CertifiedValueFilter)
                       || (hasCertifiedValue && equipment.CertifiedValue == certifiedValue));
        }
    }
}
