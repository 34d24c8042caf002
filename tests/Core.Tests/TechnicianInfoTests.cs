using System;
using System.Globalization;
using System.IO;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Core;
using NorreRo.Core.Processes.Implementations;
using IArmService = PRIRONOR.Certificates.Common.ArmService.IArmService;
using PRIRONOR.Certificates.Common.UtilitiesService;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Core.Tests
{
    [Collection("Service locator")]
    public class TechnicianInfoTests
    {
        [Fact]
        public void A_kd_factor_stored_with_a_decimal_point_is_read_the_same_on_a_machine_with_a_decimal_comma()
        {
            var culture = CultureInfo.CurrentCulture;
            var data = new DataFolder(Directory.CreateTempSubdirectory("technician").FullName);
            File.WriteAllText(data.File("drm.txt"), Environment.UserName + "|MiraCal|DKD Settings|Setting4|1.5");
            using (var container = new WindsorContainer())
            {
                container.Register(Component.For<IUtilitiesService>().Instance(new UtilitiesServiceStandIn(data)),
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
