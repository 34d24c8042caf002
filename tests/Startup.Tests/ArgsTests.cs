using CommandLine;
using NorreRo.Args;
using Xunit;

namespace Startup.Tests
{
    public class ArgsTests
    {
        // The parser as Startup.ParseArgs sets it up.
        private static ParserResult<object> Parse(params string[] args) =>
            new Parser(o => { o.IgnoreUnknownArguments = true; o.CaseSensitive = false; })
                .ParseArguments<NewCertificateArgs, ResumeCertificateArgs, SettingsArgs>(args);

        [Fact]
        public void EachVerbParsesToItsArgs()
        {
            var created = Assert.IsType<NewCertificateArgs>(((Parsed<object>) Parse("new", "--auth", "t", "--device", "7", "--code", "AWICC", "--sp", "SP1")).Value);
            Assert.Equal((7L, "AWICC", "SP1", RunAction.NewCertificate), (created.DeviceId, created.CertificateCode, created.ServiceProviderNumber, created.RunAction));

            var resumed = Assert.IsType<ResumeCertificateArgs>(((Parsed<object>) Parse("resume", "--auth", "t", "--device", "7", "--code", "AWICC", "--queueid", "3")).Value);
            Assert.Equal((3, RunAction.ResumeCertificate), (resumed.QueueId, resumed.RunAction));

            Assert.IsType<SettingsArgs>(((Parsed<object>) Parse("settings", "--auth", "t")).Value);
        }

        [Fact]
        public void MissingAuthDoesNotParse()
        {
            Assert.IsType<NotParsed<object>>(Parse("settings"));
        }
    }
}
