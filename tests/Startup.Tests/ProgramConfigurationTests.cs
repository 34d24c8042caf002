using System;
using System.Configuration;
using System.IO;
using Castle.Core.Logging;
using Castle.Core.Resource;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;
using Xunit;

namespace Startup.Tests
{
    public class ProgramConfigurationTests
    {
        /// <summary> The container as Bootstrap reads the shipped App.config: components that take a logger get one. </summary>
        [Fact]
        public void TheShippedCastleSectionGivesComponentsTheirLogger()
        {
            var castle = ConfigurationManager.OpenExeConfiguration(Path.Combine(AppContext.BaseDirectory, "NorreRo.dll"))
                .GetSection("castle").SectionInformation.GetRawXml();
            using var container = new WindsorContainer(new XmlInterpreter(new StaticContentResource(castle)));

            Assert.IsType<TraceLogger>(container.Resolve<ILogger>());
        }
    }
}
