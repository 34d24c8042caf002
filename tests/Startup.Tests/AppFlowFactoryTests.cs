using System.Configuration;
using Castle.Core.Resource;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;
using NorreRo.AppFlows;
using NorreRo.Args;
using NorreRo.Core.Common;
using NorreRo.Engine.Installers;
using NorreRo.Engine.Settings;
using MT.CastleWindsor.Extensions.Config;
using Xunit;

namespace Startup.Tests
{
    /// <summary>
    /// The container is built as Bootstrap builds it (the castle section of the application config,
    /// here the test host's, and the engine installer) with RootInstaller's flow registrations;
    /// the flows themselves are WPF windows' hosts and are not registered, so the typed factory
    /// reports which flow the factory asked for.
    /// </summary>
    public class AppFlowFactoryTests
    {
        private static IAppFlowFactory Factory()
        {
            var castle = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection("castle").SectionInformation.GetRawXml();
            var container = new WindsorContainer(new XmlInterpreter(new StaticContentResource(castle)));
            container.AddFacility<TypedFactoryFacility>();
            container.Register(Component.For<IEngineSettings>().FromAppSettings(),
                               Component.For<IFlowResolver>().AsFactory(),
                               Component.For<IAppFlowFactory>().ImplementedBy<AppFlowFactory>().LifestyleTransient());
            container.Install(new EngineInstaller());
            return container.Resolve<IAppFlowFactory>();
        }

        private static NewCertificateArgs Request(long device, string code) =>
            new NewCertificateArgs { DeviceId = device, CertificateCode = code, ServiceProviderNumber = "SP" };

        [Fact]
        public void ListedCodeAsksForTheModuleFlowAnotherForTheClassicFlow()
        {
            var factory = Factory();

            Assert.Equal("ModuleNew", Assert.Throws<ComponentNotFoundException>(() => factory.NewCertificate(Request(1, "AWICC"))).Name);
            Assert.Equal("ClassicNew", Assert.Throws<ComponentNotFoundException>(() => factory.NewCertificate(Request(1, "DK"))).Name);
        }

        // The settings verb and a resumed certificate that no manifest lists ask for the flows that
        // ClassicFlowInstaller registers under these names.
        [Fact]
        public void SettingsAndAnUnlistedResumeAskForTheClassicFlows()
        {
            var factory = Factory();

            Assert.Equal("Settings", Assert.Throws<ComponentNotFoundException>(() => factory.Settings(new SettingsArgs())).Name);
            var resume = new ResumeCertificateArgs { DeviceId = 1, CertificateCode = "DK", QueueId = 3 };
            Assert.Equal("ClassicResume", Assert.Throws<ComponentNotFoundException>(() => factory.ResumeCertificate(resume)).Name);
        }

        [Fact]
        public void UnknownDeviceIsReported()
        {
            Assert.Equal("DeviceDoesNotExist", Assert.Throws<DisplayableException>(() => Factory().NewCertificate(Request(99, "AWICC"))).Message);
        }
    }
}
