/*
 * Filters generator interface tester rows by equipment number and supplier. Each is a
 * case-insensitive substring match that is skipped when blank, and a row passes only if every
 * active filter accepts it.
 */
namespace NorreRo.CommonUi.Screens.SelectEquipment.ViewModels.GeneratorInterfaceTester
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;

    public class GeneratorInterfaceTesterFilterViewModel : EquipmentFilterViewModel<GeneratorInterfaceTesterEquipmentDto>
    {
        public ViewModelProperty<string> EquipmentNumber { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        public ViewModelProperty<string> Supplier { get; } =
            new ViewModelProperty<string>(ViewModelPropertyOptions.None);

        /// <summary>
        /// Yields both filter properties, once each.
        /// </summary>
        protected override IEnumerable<IChangeable> GetFilterFields()
        {
            yield return this.EquipmentNumber;
            yield return this.Supplier;
        }

        protected override bool IsMatch(GeneratorInterfaceTesterEquipmentDto equipment)
        {
            if (equipment == null)
            {
                throw new ArgumentNullException(nameof(equipment));
            }

            // These properties lack the Filter suffix but behave like the other text filters. For
            // example, "sup" matches Supplier "SUPPLY" at index 0. A null Supplier gives null >=
            // 0, which is false, so the row fails.
            return
                (string.IsNullOrWhiteSpace(this.EquipmentNumber)
                 || equipment.EquipmentNumber?.IndexOf(this.EquipmentNumber.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                &&
                (string.IsNullOrWhiteSpace(this.Supplier)
                 || equipment.Supplier?.IndexOf(this.Supplier.Value, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}
