/*
 * Creates test-load view models, three without arguments and one for a given position. Each
 * created type has its own Release overload, so every view model obtained here has a matching way
 * to be handed back.
 */
using NorreRo.AWICC.Screens.PackageCalibration.ViewModel;
using NorreRo.AWICC.Screens.StaticTests.Eccentricity.ViewModel;
using NorreRo.AWICC.Screens.StaticTests.ErrorOfIndication.ViewModel;
using NorreRo.AWICC.Screens.StaticTests.Repeatability.ViewModel;

namespace NorreRo.AWICC.Screens.CommonElements.Factories
{
    public interface IAwiccTestLoadViewModelFactory
    {
        StaticRepeatabilityTestLoadViewModel CreateSREPTestLoadViewModel();

        StaticEccentricityTestLoadViewModel CreateSECCTestLoadViewModel();

        /// <summary>
        /// This is the only creator that takes an argument: the position the view model is built
        /// for.
        /// </summary>
        StaticEOITestLoadViewModel CreateSEOITestLoadViewModel(int position);

        PackageCalibrationTestLoadViewModel CreatePackageCalibrationTestLoadViewModel();

        void Release(PackageCalibrationTestLoadViewModel viewModel);

        void Release(StaticEOITestLoadViewModel viewModel);
        void Release(StaticEccentricityTestLoadViewModel vm);
        void Release(StaticRepeatabilityTestLoadViewModel vm);
    }
}
