using System;
using System.IO;
using System.Threading.Tasks;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Infrastructure.Installer;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;

namespace Awicc.Tests
{
    /// <summary>
    /// The test load suggested for a target load, from the series in the lookup file beside the program, as the
    /// infrastructure installer registers the series service.
    /// </summary>
    public sealed class TestLoadSeriesTests : IDisposable
    {
        /// <summary> The host's DSM utilities: the program's folder is the test's folder. </summary>
        private sealed class ProgramFolder : Castle.DynamicProxy.IInterceptor
        {
            private readonly string _folder;
            public ProgramFolder(string folder) => _folder = folder;
            public void Intercept(Castle.DynamicProxy.IInvocation invocation) =>
                invocation.ReturnValue = invocation.Method.Name == "get_ApplicationRootPath" ? _folder : null;
        }

        private readonly string _folder = Directory.CreateTempSubdirectory("awicc-series").FullName;
        private readonly WindsorContainer _container = new WindsorContainer();

        public TestLoadSeriesTests()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "LookupFiles"));
            File.WriteAllText(Path.Combine(_folder, "LookupFiles", "TestLoadSeries.xml"),
                "<TestLoadSeries><Serie F=\"5000\" Eoi=\"1000\" /><Serie F=\"10000\" Eoi=\"2000\" /></TestLoadSeries>");
            _container.Register(Component.For<IDsmUtilitiesWrapper>().Instance(
                new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDsmUtilitiesWrapper>(new ProgramFolder(_folder))));
            _container.Install(new InfrastructureInstaller());
        }

        public void Dispose()
        {
            _container.Dispose();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task A_nearer_series_load_above_the_limit_is_not_suggested_and_the_range_ends_at_the_limit()
        {
            var (suggested, minimum, maximum) = await _container.Resolve<ITestLoadSeriesService>()
                .GetSuggestedTestLoadRange(8m, 9m, TestLoadSeriesTypes.F, MassUnitOfMeasure.Kilogram);

            Assert.Equal((5m, 5m, 9m), (suggested, minimum, maximum));
        }

        [Fact]
        public async Task A_nearer_series_load_within_a_limit_in_kilograms_is_suggested()
        {
            var (suggested, _, _) = await _container.Resolve<ITestLoadSeriesService>()
                .GetSuggestedTestLoadRange(8m, 20m, TestLoadSeriesTypes.F, MassUnitOfMeasure.Kilogram);

            Assert.Equal(10m, suggested);
        }
    }
}
