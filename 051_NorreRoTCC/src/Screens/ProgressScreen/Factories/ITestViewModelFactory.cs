/*
 * Builds a progress screen test view model from a device test DTO. ScreensInstaller registers
 * TestViewModelFactory for it as transient.
 */
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using NorreRo.TCC.Screens.ProgressScreen.ViewModels;

namespace NorreRo.TCC.Screens.ProgressScreen.Factories
{
    public interface ITestViewModelFactory
    {
        ITestViewModel CreateTestViewModel(DeviceTestDto dto);
    }
}
