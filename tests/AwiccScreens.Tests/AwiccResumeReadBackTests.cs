using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AdvanceCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.ConfirmDynamicRepeatabilityIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.CreateTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetRecommendedCorrectionFactor;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetTolerance;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.AddOrUpdateArticle;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.CreateSEOITest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Queries.GetSEOITest;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.Common.ArmService;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// What a certificate read back from its file in a new process holds, against the same certificate in the process
    /// that made it: a checkweigher of a 3000 g range, d = e = 1 g (the file gives 1 back as 1.0), and a 6000 g range,
    /// d = e = 2 g; one 100 g package.
    /// </summary>
    public sealed class AwiccResumeReadBackTests : IDisposable
    {
        private static readonly CertificateTestIdDto Lane1 = new CertificateTestIdDto { Stage = "AsFound", ArticleId = "A-1", LaneNumber = 1, ConveyorNumber = 1 };

        private readonly AwiccHost _first = new AwiccHost();
        private AwiccHost _host;

        public AwiccResumeReadBackTests()
        {
            _host = _first;
            _first.RegistryDevice(new AutomaticWeighing.Range { Number = 1, Capacity = 3000m, DValue = 1m, E = 1m },
                new AutomaticWeighing.Range { Number = 2, Capacity = 6000m, DValue = 2m, E = 2m });
        }

        public void Dispose()
        {
            if (_host != _first)
                _host.Dispose();
            _first.Dispose();
        }

        private async Task NewCertificate()
        {
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new AdvanceCertificateCommand(true, false)));
            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicTestLoadCommand()));
        }

        /// <summary> A repeatability test of the 100 g package (custom tolerance), its readings but the last confirmed 100 g and 101 g by turns. </summary>
        private async Task<DynamicRepeatabilityTest> Repeatability()
        {
            await NewCertificate();
            var settings = await _host.Container.Resolve<IDeviceSettingsService>().GetDeviceSettings(CancellationToken.None);
            AwiccHost.Ok(await _host.Mediator.Send(new AddOrUpdateArticleCommand
            {
                Article = new ArticleDto
                {
                    Name = "A-1", TestLoadId = "A-1", NominalNetWeight = 100m, NominalTareWeight = 25m, NominalGrossweight = 125m, Speed = 30m, TargetThroughput = 60m,
                    Length = 100m, Width = 50m, Height = 40m, Conveyors = new ReadOnlyCollection<int>(new[] { 1 }), DeviceSettings = settings
                },
                DeviceSettings = settings
            }));
            AwiccHost.Ok(await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(false, false), new TolerancesToApplyDto(false, true, false, false, false, false), false)));
            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicRepeatabilityTestCommand(Lane1)));
            var readings = (await Stored()).Execution.Indications.ToList();
            foreach (var (reading, i) in readings.SkipLast(1).Select((r, i) => (r, i)))
                AwiccHost.Ok(await _host.Mediator.Send(new ConfirmDynamicRepeatabilityIndicationCommand(Lane1, reading.Id.Id, 100m + i % 2)));
            return await Stored();
        }

        private async Task<DynamicRepeatabilityTest> Stored() => (await _host.Container.Resolve<IDynamicRepeatabilityTestRepository>()
            .GetAsync(CertificateTestId.Create("AsFound", "A-1", 1, 1).Value, CancellationToken.None)).Value;

        /// <summary> The technician suspends; a new process of the program resumes the certificate. </summary>
        private async Task Resume()
        {
            AwiccHost.Ok(await _host.Mediator.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(_host.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));
            _host = new AwiccHost(_first.Root);
            AwiccHost.Ok(await _host.Mediator.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));
        }

        /// <summary> The readings show as typed, 100 and 101 (they read back 100.0 and 101.0, precision 1). </summary>
        [Fact]
        public async Task Readings_keep_their_places()
        {
            var before = (await Repeatability()).Execution.Indications.Select(x => (x.Value.FormattedValue, x.Value.Precision)).ToList();
            await Resume();
            Assert.Equal(before, (await Stored()).Execution.Indications.Select(x => (x.Value.FormattedValue, x.Value.Precision)));
        }

        /// <summary> The device's finest range keeps d's places: masses show as F0 (d read back 1.0 gave F1). </summary>
        [Fact]
        public async Task The_device_keeps_the_places_of_d()
        {
            await NewCertificate();
            await Resume();
            Assert.Equal(0, (await _host.Container.Resolve<IDeviceSettingsService>().GetDeviceSettings(CancellationToken.None)).FinestRange.DecimalPlaces);
        }

        /// <summary>
        /// The last reading, 101 g, confirmed after the resume is 1 g off the 100 g reference (the setup was not stored,
        /// so the reference read back 0 and the error 101 g), and the mean of the 100 g and 101 g readings has one
        /// place, 100.5 g (the readings' d read back 1.0 and gave two).
        /// </summary>
        [Fact]
        public async Task A_reading_confirmed_after_a_resume_is_judged_against_the_reference()
        {
            var last = (await Repeatability()).Execution.Indications.Last().Id.Id;
            await Resume();
            AwiccHost.Ok(await _host.Mediator.Send(new ConfirmDynamicRepeatabilityIndicationCommand(Lane1, last, 101m)));
            var test = await Stored();
            Assert.Equal(test.Execution.Indications.Select(x => x.Value.RoundedValue - 100m), test.Execution.Indications.Select(x => x.Error));
            Assert.Equal("100.5", test.Results.Mean.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The belt speed and MID verdicts (a 1 g error against a MID MPE of 0.5 g fails) and the recommended correction
        /// factor come back as they were (they read back NA, NA and none).
        /// </summary>
        [Fact]
        public async Task The_repeatability_results_keep_their_verdicts_and_correction_factor()
        {
            await Repeatability();
            AwiccHost.Ok(await _host.Mediator.Send(new SetDynamicRepeatabilityToleranceCommand("AsFound", 1, 1, "A-1",
                new DynamicRepeatabilityTestSetupCandidate { MPESystematicError = 0.5m, MIDMPE = 0.5m })));
            AwiccHost.Ok(await _host.Mediator.Send(new SetRecommendedCorrectionFactorCommand(Lane1, 1.02m)));
            var before = (await Stored()).Results;
            Assert.Equal(TestResult.Failed, before.MIDResult);
            await Resume();
            var after = (await Stored()).Results;
            Assert.Equal((before.BeltSpeedDeviationResult, before.MIDResult, before.RecommendedCorrectionFactor), (after.BeltSpeedDeviationResult, after.MIDResult, after.RecommendedCorrectionFactor));
        }

        private static readonly StaticTestProgressStateDto Lane = new StaticTestProgressStateDto("AsFound", 1, 1);

        /// <summary> An error of indication test whose no-load reading is confirmed at 1 g. </summary>
        private async Task<Guid> ErrorOfIndication()
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(_first.Root, "LookupFiles"));
            System.IO.File.Copy(System.IO.Path.Combine(AppContext.BaseDirectory, "LookupFiles", "TestLoadSeries.xml"), System.IO.Path.Combine(_first.Root, "LookupFiles", "TestLoadSeries.xml"));
            await NewCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new CreateSEOITestCommand(Lane)));
            var zero = (await _host.Mediator.Send(new GetSEOITestQuery(Lane))).Value.Execution.Indications.Select(x => x.Value).Single(x => x.Position == 1);
            AwiccHost.Ok(await _host.Mediator.Send(new ConfirmSEOIIndicationCommand(Lane, zero.Id, 1m)));
            return zero.Id;
        }

        /// <summary>
        /// A confirmed error of indication reading confirmed again unchanged after a resume needs no reason (its value as
        /// confirmed was not stored, read back 0, and the unchanged reading counted as a change).
        /// </summary>
        [Fact]
        public async Task An_unchanged_error_of_indication_reading_needs_no_reason_after_a_resume()
        {
            var zero = await ErrorOfIndication();
            await Resume();
            AwiccHost.Ok(await _host.Mediator.Send(new ConfirmSEOIIndicationCommand(Lane, zero, 1m)));
        }

        /// <summary> A reading offers the switch to the other range's readability as before (both read back off). </summary>
        [Fact]
        public async Task A_reading_keeps_its_range_switch_after_a_resume()
        {
            await ErrorOfIndication();
            var before = (await _host.Mediator.Send(new GetSEOITestQuery(Lane))).Value.Execution.Indications.Select(x => x.State.RangeSwitchState).ToList();
            Assert.Contains(before, x => x.CanUseNextRangeReadability || x.CanUsePreviousRangeReadability);
            await Resume();
            Assert.Equal(before, (await _host.Mediator.Send(new GetSEOITestQuery(Lane))).Value.Execution.Indications.Select(x => x.State.RangeSwitchState));
        }
    }
}
