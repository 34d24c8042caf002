using Castle.Core;
using Castle.Windsor;
using NorreRo.AppFlows;
using NorreRo.AppFlows.Classic;
using NorreRo.Installation;
using Xunit;

namespace Startup.Tests
{
    /// <summary>
    /// The settings screen itself is a WPF view model (its base handles keyboard focus events), so
    /// it does not run here; the flow the settings verb asks for is checked as the installer joins it.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void TheSettingsVerbsFlowIsAFreshSettingsFlowEachTime()
        {
            var container = new WindsorContainer();
            container.Install(new ClassicFlowInstaller());

            var settings = container.Kernel.GetHandler("Settings").ComponentModel;

            Assert.Equal(typeof(SettingsFlow), settings.Implementation);
            Assert.Contains(typeof(IAppFlow), settings.Services);
            Assert.Equal(LifestyleType.Transient, settings.LifestyleType);
        }
    }
}
