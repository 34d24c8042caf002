using System.Globalization;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Core;
using NorreRo.Core.Processes.Implementations;
using IArmService = PRIRONOR.Certificates.Common.ArmService.IArmService;
using PRIRONOR.Certificates.Common.UtilitiesService;
using Xunit;

namespace Core.Tests
{
    [Collection("Service locator")]
    public class TechnicianInfoTests
    {
        private sealed class Utilities : IUtilitiesService
        {
            public string GetDsmUserName() => "tech";
            public string GetUserAttributeFromDrm(string technicianNumber, string attributeName) => null;
            public string GetViewAttributeFromDrm(string userName, ServiceTools serviceTool, string viewName, string attributeName) =>
                viewName == "DKD Settings" && attributeName == "Setting4" ? "1.5" : null;
            public string GetLocalUserAppDataPath() => null;
            public string GetLocalUserAppDataConfigPath() => null;
            public string GetLocalUserAppDataSetupPath() => null;
            public string GetLocalDataRootPath() => null;
            public string GenerateTokenFor(string serviceTool) => null;
        }

        [Fact]
        public void A_kd_factor_stored_with_a_decimal_point_is_read_the_same_on_a_machine_with_a_decimal_comma()
        {
            var culture = CultureInfo.CurrentCulture;
            using (var container = new WindsorContainer())
            {
                container.Register(Component.For<IUtilitiesService>().Instance(new Utilities()),
                                   Component.For<IArmService>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IArmService>()));
                WindsorServiceLocator.Setup(container);
                try
                {
                    CultureInfo.CurrentCulture = new CultureInfo("de-DE");

                    Assert.Equal(1.5, new TechnicianInfo().KdFactor);
                }
                finally
                {
                    CultureInfo.CurrentCulture = culture;
                }
            }
        }
    }
}
