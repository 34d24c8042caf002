using System;
using System.Linq;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentPreTest;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary> The NAWI control instrument pre-test screen reads its test once it has created it. </summary>
    public sealed class NAWIPreTestTests : IDisposable
    {
        private readonly AwiccHost _host = new AwiccHost();

        public void Dispose() => _host.Dispose();

        [Fact]
        public async Task Asking_for_the_pre_test_before_it_is_created_is_answered_as_not_found()
        {
            await _host.CreateCertificate();

            var preTest = await _host.Mediator.Send(new GetNAWIControlInstrumentPreTestQuery());

            Assert.True(preTest.IsFailure);
            Assert.Equal("element.does.not.exists", preTest.Error.ToErrors().Single().ErrorCode);
        }
    }
}
