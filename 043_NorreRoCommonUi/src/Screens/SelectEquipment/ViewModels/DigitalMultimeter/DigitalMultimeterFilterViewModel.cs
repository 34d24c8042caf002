/*
 * Filters digital multimeter rows on five user-entered fields. Model type, equipment number,
 * certificate number and supplier are case-insensitive substring matches. Range is text that must
 * parse to a number equal to the row's VoltageValue. Blank filters are skipped, and a row must
 * pass every other filter.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.ViewModels.DigitalMultimeter
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;

    public class DigitalMultimeterFilterViewModel : EquipmentFilterViewModel<DigitalMultimeterEquipmentDto>
    {
        public ViewModelProperty<string> EquipmentNumberFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> CertificateNumberFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> ModelTypeFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> SupplierFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> RangeFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        /// <summary>
        /// Yields all five filter properties once each, in an order that differs from their
        /// declaration order.
        /// </summary>
        protected override IEnumerable<IChangeable> GetFilterFields()
        {
            yield return this.EquipmentNumberFilter;
            yield return this.CertificateNumberFilter;
            yield return this.SupplierFilter;
            yield return this.RangeFilter;
            yield return this.ModelTypeFilter;
        }

        protected override bool IsMatch(DigitalMultimeterEquipmentDto equipment)
        {
            if (equipment == null)
            {
                throw new ArgumentNullException(nameof(equipment));
            }

            // The range text is parsed once per row check, using the current culture's number
            // separators. When parsing fails, range stays 0 and hasRange keeps it out of the
            // comparison.
            var hasRange = decimal.TryParse(this.RangeFilter, out var range);

            // For example, RangeFilter "10" parses to 10 and accepts a row whose VoltageValue
            // equals 10. The text "ten" is non-blank but fails to parse, so the last clause is
            // false and every row is rejected until the text changes. A null text field on a row
            // fails a non-blank filter because null >= 0 is false.
            return (string.IsNullOrWhiteSpace(this.ModelTypeFilter)
                    || equipment.ModelType?.IndexOf(this.ModelTypeFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(this.EquipmentNumberFilter)
                       || equipment.EquipmentNumber?.IndexOf(this.EquipmentNumberFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(this.CertificateNumberFilter)
                       || equipment.CertificateNumber?.IndexOf(this.CertificateNumberFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(this.SupplierFilter)
                       || equipment.Supplier?.IndexOf(this.SupplierFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(this.RangeFilter)
                       || (hasRange && equipment.VoltageValue == range));
        }
    }
}
