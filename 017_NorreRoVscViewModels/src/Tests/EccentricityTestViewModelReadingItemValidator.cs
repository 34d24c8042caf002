/*
 * Validates eccentricity reading items using only the rules inherited from its base validator.
 */
namespace NorreRo.Vsc.ViewModels.Tests
{
    public class EccentricityTestViewModelReadingItemValidator : VscReadingValidator<EccentricityTestViewModel.ReadingItem, EccentricityTestViewModel>
    {
    }
}
