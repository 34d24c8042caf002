using System.Threading;
using System.Threading.Tasks;
using NorreRo.AWICC.Screens.DynamicRepeatability.ViewModel;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using TestResult = PRIRONOR.Certificates.Shared.Enums.TestResult;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary> Verdicts of the dynamic tests judged on their limits, as the screens and the progress screen show them. </summary>
    public sealed partial class DynamicScreensTests
    {
        /// <summary>
        /// A custom systematic error MPE of 0.2 g on the 100 g reference: readings 0.2 g below and above (on the limit,
        /// each a warning) and 0.1 g off pass the test, as the static tests and the eccentricity's observed error take
        /// a value on its limit; the test read Warning and the progress screen, which passes only a passed test, showed
        /// it failed.
        /// </summary>
        [Fact]
        public async Task A_repeatability_test_whose_readings_lie_on_their_mpe_passes_and_the_progress_shows_it_passed()
        {
            await NewCertificateWithArticle();
            AwiccHost.Ok(await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(false, false), new TolerancesToApplyDto(false, true, false, false, false, false), false)));
            var screen = Open<DynamicRepeatabilityViewModel>("DYNAMIC-REPEATABILITY");
            await screen.Initialize(CancellationToken.None);
            screen.TestSetup.MPESystematicError.Value = 0.2m;
            await Until(() => screen.TestResults.Result.Value == TestResult.Passed);

            var readings = screen.TestExecution.Indications.Value;
            for (var i = 0; i < readings.Count; i++)
                await Confirm(readings[i], new[] { 99.8m, 100.2m, 100.1m, 99.9m }[i % 4]);
            Assert.Equal((TestResult.Warning, TestResult.Warning, TestResult.Passed), (readings[0].Result.Value, readings[1].Result.Value, readings[2].Result.Value));
            Assert.Equal((-0.2m, 0.2m, TestResult.Passed), (screen.TestResults.MinError.Value, screen.TestResults.MaxError.Value, screen.TestResults.Result.Value));
            Assert.True(await screen.Save(CancellationToken.None));
            Assert.Equal("Pass", (await Progress()).Repeatability);
        }
    }
}
