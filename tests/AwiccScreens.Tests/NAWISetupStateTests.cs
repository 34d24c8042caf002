using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.AddOrUpdateArticle;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentSetup;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.GetSpecData;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary> What the NAWI control instrument setup screen does on opening: it evaluates the new setup's state and shows its errors. </summary>
    public sealed class NAWISetupStateTests : IDisposable
    {
        private readonly AwiccHost _host = new AwiccHost();

        public void Dispose() => _host.Dispose();

        [Fact]
        public async Task A_new_setup_is_invalid_with_its_device_and_range_entries_missing_and_its_ranges_still_editable_as_its_type_allows()
        {
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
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
            AwiccHost.Ok(await _host.Mediator.Send(new CreateNAWISetupFromSpecDataCommand()));
            var setup = (await _host.Mediator.Send(new GetNAWIControlInstrumentSetupQuery())).Value;

            var result = await _host.Container.Resolve<IValidatableStateManager<NAWIControlInstrumentSetupDto>>().ValidateWithObjectStateEvaluation(setup, CancellationToken.None);

            Assert.True(result.IsFailure);
            Assert.Contains(result.Error.ToErrors(), e => e.PropertyName == "SerialNumber");
            Assert.Equal(4, setup.CurrentState.WeighingConfigurationState.RangeStates.Count);
        }
    }
}
