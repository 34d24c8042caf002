using System;
using System.IO;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.AppFlows.Auth;
using NorreRo.Installation;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Startup.Tests
{
    public class SignInTests
    {
        [Fact]
        public void OnlyATokenTheDataListsForTheToolSignsIn()
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            var token = Guid.NewGuid().ToString("N");
            File.WriteAllLines(Path.Combine(folder, "tokens.txt"), new[] { $"NorreRo {token}", $"DSM other{token}" });
            var container = new WindsorContainer();
            container.Register(Component.For<IArmService>().Instance(new ArmServiceStandIn(new DataFolder(folder))));
            container.Install(new AuthInstaller());

            var validator = container.Resolve<IAuthTokenValidator>();

            Assert.True(validator.IsAuthTokenValid(token));
            Assert.False(validator.IsAuthTokenValid("other" + token));
            Assert.Throws<InvalidAuthTokenException>(() => validator.ValidateAndThrow(null));
        }
    }
}
