using System;
using System.Linq;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentPreTest;
using System.Collections.ObjectModel;
using System.Threading;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.AddOrUpdateArticle;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetTestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.CreatePreTest;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentSetup;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.AddOrUpdateNAWISetup;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.GetSpecData;
using NorreRo.Common.Application;
using System.IO;
using PRIRONOR.Certificates.Common.Utils;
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

        [Fact]
        public async Task The_pre_test_is_refused_until_the_setup_screen_has_stored_its_setup_then_created_for_the_heaviest_article_and_read_back()
        {
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new SetTestMethodsCommand(new TestMethodsDto("LMDC", true, 1, 1))));
            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicTestLoadCommand()));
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
            // The program's folder holds the shipped lookup files, the test load series among them.
            var root = Path.Combine(_host.Container.Resolve<IDsmUtilitiesWrapper>().ApplicationRootPath, "LookupFiles");
            Directory.CreateDirectory(root);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "LookupFiles", "TestLoadSeries.xml"), Path.Combine(root, "TestLoadSeries.xml"));

            var early = await _host.Mediator.Send(new CreateNAWIControlInstrumentPreTestCommand());
            Assert.Equal("element.does.not.exists", Assert.Single(early.Error.ToErrors()).ErrorCode);

            // The setup screen: its spec data (none here), its defaults read back, the technician's entries stored.
            AwiccHost.Ok(await _host.Mediator.Send(new CreateNAWISetupFromSpecDataCommand()));
            var setup = (await _host.Mediator.Send(new GetNAWIControlInstrumentSetupQuery())).Value;
            setup.Device = new NAWIControlInstrumentSetupDeviceDto { SerialNumber = "N-1", Manufacturer = "Acme", Model = "B2", TerminalManufacturer = "Acme", TerminalModel = "T1", LastCalibrationDate = new DateTime(2026, 6, 1) };
            setup.WeighingConfiguration = setup.WeighingConfiguration with
            {
                InstrumentType = "SingleRange", RangeCount = 1, UnitOfMeasure = "Gram",
                Ranges = new[] { new RangeDto { Number = 1, Capacity = 300m, D = 0.1m, E = 0.1m } }
            };
            AwiccHost.Ok(await _host.Container.Resolve<IValidatableStateManager<NAWIControlInstrumentSetupDto>>().ValidateWithObjectStateEvaluation(setup, CancellationToken.None));
            AwiccHost.Ok(await _host.Mediator.Send(new AddOrUpdateNAWISetupCommand(setup)));

            AwiccHost.Ok(await _host.Mediator.Send(new CreateNAWIControlInstrumentPreTestCommand()));
            var preTest = (await _host.Mediator.Send(new GetNAWIControlInstrumentPreTestQuery())).Value;

            // The heaviest article's 125 g gross weight takes the nearest load of the shipped series, 120 g (a tie goes down).
            Assert.Equal(("A-1", 125m, "g", 120m), (preTest.Setup.ArticleName, preTest.Setup.NominalGrossWeight, preTest.Setup.MassUnitOfMeasure, preTest.Setup.TestLoad.TestLoad.RoundedValue));
            Assert.Equal(6, preTest.Execution.Indications.Count);
        }
    }
}
