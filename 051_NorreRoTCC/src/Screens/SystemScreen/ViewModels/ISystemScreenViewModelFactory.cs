/*
 * Typed factory for the system screen parts. Windsor passes the observer given to CreateInfo on as
 * a dependency of the resolved SystemInfoViewModel.
 */
using NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels;

namespace NorreRo.TCC.Screens.SystemScreen.ViewModels
{
    public interface ISystemScreenViewModelFactory
    {
        SystemDetailsViewModel CreateDetails();
        SystemInfoViewModel CreateInfo(IDeviceInfoObserver observer);
    }
}
