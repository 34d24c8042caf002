/*
 * Applies the base error-of-indication validator to the manufacturer test view model and adds no
 * further rules.
 */
namespace NorreRo.Acc.ViewModels.Tests
{
    public class ManufacturerErrorOfIndicationTestViewModelValidator :
        ErrorOfIndicationTestViewModelBaseValidator<ManufacturerErrorOfIndicationTestViewModel>
    {
        public ManufacturerErrorOfIndicationTestViewModelValidator()
        {
        }
    }
}
