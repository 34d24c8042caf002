using System;
using Castle.MicroKernel.Handlers;
using NorreRo;
using NorreRo.AppFlows;
using NorreRo.AppFlows.Module;
using NorreRo.Args;
using NorreRo.Core.Common;
using Xunit;

namespace Startup.Tests
{
    public class AppFlowFactoryTests : IDisposable
    {
        // The container as the program's start builds it, over the test data folder (testhost.dll.config).
        private readonly Bootstrap _bootstrap = new Bootstrap();

        private NewCertificateArgs Request(long device, string code) =>
            new NewCertificateArgs { AuthorizationToken = "unused", DeviceId = device, CertificateCode = code, ServiceProviderNumber = "SP" };

        [Fact]
        public void ListedCodeGivesTheModuleFlowAnotherTheClassicFlow()
        {
            var factory = _bootstrap.Resolve<IAppFlowFactory>();

            Assert.IsType<ModuleNewCertFlow>(factory.NewCertificate(Request(1, "AWICC")));

            // The classic flow needs the WPF resources that App.OnStartup registers; here its
            // resolution stops there, which shows the classic flow was picked.
            var classic = Assert.ThrowsAny<HandlerException>(() => factory.NewCertificate(Request(1, "DK")));
            Assert.Contains("ClassicNewCertFlow", classic.Message);
        }

        [Fact]
        public void UnknownDeviceIsReported()
        {
            var error = Assert.Throws<DisplayableException>(() => _bootstrap.Resolve<IAppFlowFactory>().NewCertificate(Request(99, "AWICC")));
            Assert.Equal("DeviceDoesNotExist", error.Message);
        }

        public void Dispose() => _bootstrap.Dispose();
    }
}
