/*
 * Ties the generic reading-item validator to the manufacturer reading item type and adds no rules
 * of its own.
 */
using FluentValidation;

namespace NorreRo.Acc.ViewModels.Tests
{
    public class ManufacturerErrorOfIndicationTestViewModelReadingItemValidator :
        ErrorOfIndicationTestViewModelReadingItemGenericValidator<ManufacturerErrorOfIndicationTestViewModel
            .ManufacturerReadingItem>
    {
        /// <summary>
        /// Empty, but the base constructor still runs first, so its rules apply.
        /// </summary>
        public ManufacturerErrorOfIndicationTestViewModelReadingItemValidator()
        {
        }
    }
}
