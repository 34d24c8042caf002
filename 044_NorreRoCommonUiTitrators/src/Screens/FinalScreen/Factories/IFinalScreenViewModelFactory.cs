/*
 * Creates the final-screen remarks and tests-summary view models; Windsor generates its
 * implementation.
 */
using NorreRo.CommonUi.Titrators.Screens.FinalScreen.ViewModels;

namespace NorreRo.CommonUi.Titrators.Screens.FinalScreen.Factories
{
    public interface IFinalScreenViewModelFactory
    {
        RemarksViewModel CreateRemarksVm();
        TestsSummaryViewModel CreateTestsSummaryVm();
    }
}
