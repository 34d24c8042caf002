/*
 * Filters micrometer rows on equipment number, certificate number and supplier as case-insensitive
 * substrings. Tolerance is typed as text and must parse, under the current culture, to a number
 * equal to the row's Tolerance. Blank filters are ignored, and every other filter must accept the
 * row.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.ViewModels.Micrometer
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;

    public class MicrometerFilterViewModel : EquipmentFilterViewModel<MicrometerEquipmentDto>
    {
        public ViewModelProperty<string> EquipmentNumberFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> CertificateNumberFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> SupplierFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> ToleranceFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        /// <summary>
        /// Yields all four filter properties once each.
        /// </summary>
        protected override IEnumerable<IChangeable> GetFilterFields()
        {
            yield return this.EquipmentNumberFilter;
            yield return this.CertificateNumberFilter;
            yield return this.SupplierFilter;
            yield return this.ToleranceFilter;
        }

        protected override bool IsMatch(MicrometerEquipmentDto equipment)
        {
            if (equipment == null)
            {
                throw new ArgumentNullException(nameof(equipment));
            }

            // Parsing runs once per row check, before the expression. hasTolerance records whether
            // the text was numeric, and when it was not, tolerance stays 0 and is never compared.
            var hasTolerance = decimal.TryParse(this.ToleranceFilter, out var tolerance);

            // For example, in a culture with "." as decimal point, ToleranceFilter "0.01" passes
            // only rows whose Tolerance equals 0.01. The text "abc" is non-blank but unparsable,
            // so the last clause is false and every row is rejected. A null text field fails its
            // non-blank filter.
            return (string.IsNullOrWhiteSpace(this.EquipmentNumberFilter)
                    || equipment.EquipmentNumber?.IndexOf(this.EquipmentNumberFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(this.CertificateNumberFilter)
                       || equipment.CertificateNumber?.IndexOf(this.CertificateNumberFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(this.SupplierFilter)
                       || equipment.Supplier?.IndexOf(this.SupplierFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(this.ToleranceFilter)
                       || (hasTolerance && equipment.Tolerance == tolerance));
        }
    }
}
