/*
 * Filters reference burette rows on equipment number, certificate number and burette type as
 * case-insensitive substrings. Volume is typed as text and must parse, under the current culture,
 * to a number equal to the row's Volume. Blank filters are ignored, and a row must satisfy every
 * filter that is not blank.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.ViewModels.ReferenceBurette
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;

    public class ReferenceBuretteFilterViewModel : EquipmentFilterViewModel<ReferenceBuretteEquipmentDto>
    {
        public ViewModelProperty<string> EquipmentNumberFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> CertificateNumberFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> BuretteTypeFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> VolumeFilter { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        /// <summary>
        /// Yields all four filter properties once each.
        /// </summary>
        protected override IEnumerable<IChangeable> GetFilterFields()
        {
            yield return this.EquipmentNumberFilter;
            yield return this.CertificateNumberFilter;
            yield return this.BuretteTypeFilter;
            yield return this.VolumeFilter;
        }

        protected override bool IsMatch(ReferenceBuretteEquipmentDto equipment)
        {
            if (equipment == null)
            {
                throw new ArgumentNullException(nameof(equipment));
            }

            // The volume text is parsed once per row check. When parsing fails, volume stays 0 and
            // hasVolume keeps it out of the comparison.
            var hasVolume = decimal.TryParse(this.VolumeFilter, out var volume);

            // For example, VolumeFilter "50" accepts rows whose Volume equals 50. The text "fifty"
            // is non-blank but fails to parse, so no row passes. BuretteTypeFilter "a" matches any
            // burette type containing "a" or "A", and a null BuretteType fails it because null >=
            // 0 is false.
            return (string.IsNullOrWhiteSpace(this.EquipmentNumberFilter)
                    || equipment.EquipmentNumber?.IndexOf(this.EquipmentNumberFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(this.CertificateNumberFilter)
                       || equipment.CertificateNumber?.IndexOf(this.CertificateNumberFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(this.BuretteTypeFilter)
                       || equipment.BuretteType?.IndexOf(this.BuretteTypeFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(this.VolumeFilter)
                       || (hasVolume && equipment.Volume == volume));
        }
    }
}
