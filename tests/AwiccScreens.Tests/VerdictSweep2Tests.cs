using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using NorreRo.AWICC.Screens.DynamicRepeatability.ViewModel;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Commands;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Queries.GetTestsResults;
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

        /// <summary>
        /// With MID and a tare of 1 g on the MID screen (a MID MPE of 0.2 g), readings 0.2 g below and above (on the MID
        /// limit, each a MID warning) and 0.1 g off pass the MID verdict, as the test's own verdict takes a value on its
        /// limit; the MID verdict read Warning and the MID screen, which passes only a passed MID verdict, showed the
        /// dynamic tests failed.
        /// </summary>
        [Fact]
        public async Task A_repeatability_test_whose_readings_lie_on_their_mid_mpe_shows_passed_on_the_mid_screen()
        {
            await NewCertificateWithArticle();
            AwiccHost.Ok(await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(true, false), new TolerancesToApplyDto(false, true, false, false, false, false), true)));
            AwiccHost.Ok(await _host.Mediator.Send(new AddOrUpdateMIDOptionsCommand(new MIDOptionsDto { Conformity = new MiDConformityDto { TareValue = 1m } })));
            var screen = Open<DynamicRepeatabilityViewModel>("DYNAMIC-REPEATABILITY");
            await screen.Initialize(CancellationToken.None);
            Assert.Equal(0.2m, screen.TestSetup.MIDMPE.Value);
            screen.TestSetup.MPESystematicError.Value = 0.5m;
            await Until(() => screen.TestResults.Result.Value == TestResult.Passed);

            var readings = screen.TestExecution.Indications.Value;
            for (var i = 0; i < readings.Count; i++)
                await Confirm(readings[i], new[] { 99.8m, 100.2m, 100.1m, 99.9m }[i % 4]);
            Assert.Equal((TestResult.Warning, TestResult.Warning, TestResult.Passed), (readings[0].MIDResult.Value, readings[1].MIDResult.Value, readings[3].MIDResult.Value));
            Assert.Equal((TestResult.Passed, TestResult.Passed), (screen.TestResults.Result.Value, screen.TestResults.MIDResult.Value));
            Assert.True(await screen.Save(CancellationToken.None));
            Assert.Equal("Passed", (await _host.Mediator.Send(new GetMIDTestResultsQuery())).Single().DynamicTestsState);
        }
    }
}
