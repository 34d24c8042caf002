using System.Reflection;
using CommandLine;
using NorreRo.Args;
using Xunit;

namespace Startup.Tests
{
    public class ArgsTests
    {
        // The program's own parsing (Startup.ParseArgs), as Startup.Main calls it.
        private static RunArgs ParseArgs(params string[] args) =>
            (RunArgs) typeof(NorreRo.Startup).GetMethod("ParseArgs", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { args });

        [Fact]
        public void EachVerbParsesToItsArgs()
        {
            var created = Assert.IsType<NewCertificateArgs>(ParseArgs("new", "--auth", "t", "--device", "7", "--code", "AWICC", "--sp", "SP1"));
            Assert.Equal((7L, "AWICC", "SP1", RunAction.NewCertificate), (created.DeviceId, created.CertificateCode, created.ServiceProviderNumber, created.RunAction));

            var resumed = Assert.IsType<ResumeCertificateArgs>(ParseArgs("resume", "--auth", "t", "--device", "7", "--code", "AWICC", "--queueid", "3"));
            Assert.Equal((3, RunAction.ResumeCertificate), (resumed.QueueId, resumed.RunAction));

            Assert.IsType<SettingsArgs>(ParseArgs("settings", "--auth", "t"));
        }

        // ParseArgs answers a failed parse with a WPF message box, which does not run here: the
        // missing --auth case goes through the parser as ParseArgs sets it up.
        [Fact]
        public void MissingAuthDoesNotParse()
        {
            var parsed = new Parser(o => { o.IgnoreUnknownArguments = true; o.CaseSensitive = false; })
                .ParseArguments<NewCertificateArgs, ResumeCertificateArgs, SettingsArgs>(new[] { "settings" });
            Assert.IsType<NotParsed<object>>(parsed);
        }
    }
}
