using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.AddOrUpdateArticle;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetTestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentSetup;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.GetSpecData;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary> A checkweigher in lb whose packages are weighed on a control instrument other than the AWI. </summary>
    public sealed class AwiccPoundControlInstrumentTests : IDisposable
    {
        private readonly AwiccHost _host = new AwiccHost();

        public void Dispose() => _host.Dispose();

        /// <summary>
        /// A new 10 lb checkweigher (d 0.005 lb) and a 5 lb package (4.5 lb net), weighed on a control instrument in oz of
        /// two ranges, 32 oz (d 0.01 oz) and 160 oz (d 0.1 oz): the 5 lb package (80 oz) is weighed in the 160 oz range,
        /// whose 0.1 oz (0.00625 lb) is coarser than the checkweigher's 0.005 lb, so the setup screen refuses it (the
        /// package's 5 was read as 5 oz, in the 32 oz range of 0.01 oz, and the instrument was taken).
        /// </summary>
        [Fact]
        public async Task A_control_instrument_in_oz_coarser_than_the_checkweigher_in_lb_at_the_package_is_refused()
        {
            AwiccPoundWalkTests.PoundDevice(_host);
            var m = _host.Mediator;
            await _host.CreateCertificate();
            AwiccHost.Ok(await m.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await m.Send(new SetTestMethodsCommand(new TestMethodsDto("LMDC", true, 1, 1))));
            AwiccHost.Ok(await m.Send(new CreateDynamicTestLoadCommand()));
            var settings = await _host.Container.Resolve<IDeviceSettingsService>().GetDeviceSettings(CancellationToken.None);
            AwiccHost.Ok(await m.Send(new AddOrUpdateArticleCommand
            {
                Article = new ArticleDto
                {
                    Name = "Cheese", TestLoadId = "A-1", NominalNetWeight = 4.5m, NominalTareWeight = 0.5m, NominalGrossweight = 5m, Speed = 30m, TargetThroughput = 60m,
                    Length = 10m, Width = 5m, Height = 4m, Conveyors = new ReadOnlyCollection<int>(new[] { 1 }), DeviceSettings = settings
                },
                DeviceSettings = settings
            }));
            AwiccHost.Ok(await m.Send(new CreateNAWISetupFromSpecDataCommand()));
            var setup = (await m.Send(new GetNAWIControlInstrumentSetupQuery())).Value;
            setup.Device = new NAWIControlInstrumentSetupDeviceDto { SerialNumber = "N-1", Manufacturer = "Acme", Model = "B2", TerminalManufacturer = "Acme", TerminalModel = "T1" };
            setup.WeighingConfiguration = setup.WeighingConfiguration with
            {
                InstrumentType = "MultipleRange", UnitOfMeasure = "Ounce", RangeCount = 2,
                Ranges = new[] { new RangeDto { Number = 1, Capacity = 32m, D = 0.01m, E = 0.01m }, new RangeDto { Number = 2, Capacity = 160m, D = 0.1m, E = 0.1m } }
            };

            // What the setup screen asks before it takes the instrument.
            var validated = await _host.Container.Resolve<IValidatableStateManager<NAWIControlInstrumentSetupDto>>().ValidateWithObjectStateEvaluation(setup);
            Assert.True(validated.IsFailure);
            Assert.Contains(validated.Error.ToErrors(), e => e.ErrorCode == "NAWIResolutionFinerThanAWIResolutionError");
        }
    }
}
