using System.IO;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Engine;
using NorreRo.Engine.Installers;
using NorreRo.Engine.Modules.Manifest;
using NorreRo.Engine.Settings;
using Xunit;

namespace Startup.Tests
{
    public class ManifestTests
    {
        private sealed class Settings : IEngineSettings
        {
            public string ModulesManifestsGlobPattern => "**/CertificateManifest.xml";
            public string ModulesManifestsRootFolder { get; init; }
        }

        private static IModuleResolver Resolver(string root)
        {
            var container = new WindsorContainer();
            container.AddFacility<Castle.Facilities.TypedFactory.TypedFactoryFacility>();
            container.Register(Component.For<IEngineSettings>().Instance(new Settings { ModulesManifestsRootFolder = root }));
            container.Install(new EngineInstaller());
            return container.Resolve<IModuleResolver>();
        }

        [Fact]
        public void ShippedManifestsNameTheirModulesEntryAssembly()
        {
            var resolver = Resolver("Modules");

            Assert.Equal("NorreRo.AWICC.dll", resolver.TryResolveModuleManifest("awicc", "any", "any").EntryAssemblyName);
            Assert.Equal("NorreRo.BTR.dll", resolver.TryResolveModuleManifest("BTRM").EntryAssemblyName);
            Assert.Null(resolver.TryResolveModuleManifest("DK"));
        }

        [Fact]
        public void ManifestMatchesCodeAndDevice()
        {
            var root = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(root, "X"));
            File.WriteAllText(Path.Combine(root, "X", "CertificateManifest.xml"),
                @"<CertificateModuleManifest xmlns=""http://mt.com/em/mcp/modulemanifest/V1"" moduleName=""X"">
                    <Certificates><Certificate><Code>XC</Code><Devices>
                      <Device><Type>Scale</Type><Models><Model name=""M1"" /></Models></Device>
                    </Devices></Certificate></Certificates>
                    <EntryAssemblyName>X.Entry</EntryAssemblyName>
                  </CertificateModuleManifest>");

            var manifest = Resolver(root).TryResolveModuleManifest("XC");

            Assert.Equal(Path.Combine(root, "X"), manifest.FolderPath);
            Assert.Equal(CertificateModuleMatchResult.Match, manifest.Match("xc", "Scale", "M1"));
            Assert.Equal(CertificateModuleMatchResult.IncorrectDevice, manifest.Match("XC", "Scale", "M2"));
            Assert.Equal(CertificateModuleMatchResult.NoMatch, manifest.Match("YC", "Scale", "M1"));
        }
    }
}
