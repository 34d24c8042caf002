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
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.Complete;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.ConfirmNAWIIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.CreatePreTest;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.SetNAWITestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.SetNAWIIndicationValue;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentPreTest;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.AddOrUpdateNAWISetup;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.PrepareWeightSetsEquipment;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.AWICC.Screens.PackageCalibration.ViewModel;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetPackageCalibration;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.GetTestLoadCalibration;
using Xunit;
using MassUnitOfMeasure = PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure;

namespace AwiccScreens.Tests
{
    /// <summary> A checkweigher in lb whose packages are weighed on a control instrument other than the AWI. </summary>
    public sealed class AwiccPoundControlInstrumentTests : IDisposable
    {
        private readonly AwiccHost _host = new AwiccHost();

        public void Dispose() => _host.Dispose();

        /// <summary> A new certificate of the 10 lb checkweigher, OIML in service, packages weighed on a control instrument, a 5 lb package (4.5 lb net). </summary>
        private async Task NewCertificate()
        {
            AwiccPoundWalkTests.PoundDevice(_host);
            var m = _host.Mediator;
            await _host.CreateCertificate();
            AwiccHost.Ok(await m.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await m.Send(new SetLegalServicesCommand(new LegalServicesDto(true, false), new TolerancesToApplyDto(false, false, false, true, false, false), false)));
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
        }

        /// <summary> The setup screen's control instrument in oz, its ranges (capacity, d = e) as the user enters them, validated as the screen validates it and, if valid, stored. </summary>
        private async Task<CSharpFunctionalExtensions.Result<MediatR.Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>> ControlInstrument(params (decimal Capacity, decimal D)[] ranges)
        {
            AwiccHost.Ok(await _host.Mediator.Send(new CreateNAWISetupFromSpecDataCommand()));
            var setup = (await _host.Mediator.Send(new GetNAWIControlInstrumentSetupQuery())).Value;
            setup.Device = new NAWIControlInstrumentSetupDeviceDto { SerialNumber = "N-1", Manufacturer = "Acme", Model = "B2", TerminalManufacturer = "Acme", TerminalModel = "T1" };
            setup.WeighingConfiguration = setup.WeighingConfiguration with
            {
                InstrumentType = ranges.Length > 1 ? "MultipleRange" : "SingleRange", UnitOfMeasure = "Ounce", RangeCount = ranges.Length,
                Ranges = ranges.Select((r, i) => new RangeDto { Number = i + 1, Capacity = r.Capacity, D = r.D, E = r.D }).ToArray()
            };
            var validated = await _host.Container.Resolve<IValidatableStateManager<NAWIControlInstrumentSetupDto>>().ValidateWithObjectStateEvaluation(setup);
            if (validated.IsSuccess)
                AwiccHost.Ok(await _host.Mediator.Send(new AddOrUpdateNAWISetupCommand(setup)));
            return validated;
        }

        /// <summary>
        /// A new 10 lb checkweigher (d 0.005 lb) and a 5 lb package (4.5 lb net), weighed on a control instrument in oz of
        /// two ranges, 32 oz (d 0.01 oz) and 160 oz (d 0.1 oz): the 5 lb package (80 oz) is weighed in the 160 oz range,
        /// whose 0.1 oz (0.00625 lb) is coarser than the checkweigher's 0.005 lb, so the setup screen refuses it (the
        /// package's 5 was read as 5 oz, in the 32 oz range of 0.01 oz, and the instrument was taken).
        /// </summary>
        [Fact]
        public async Task A_control_instrument_in_oz_coarser_than_the_checkweigher_in_lb_at_the_package_is_refused()
        {
            await NewCertificate();
            var validated = await ControlInstrument((32m, 0.01m), (160m, 0.1m));
            Assert.True(validated.IsFailure);
            Assert.Contains(validated.Error.ToErrors(), e => e.ErrorCode == "NAWIResolutionFinerThanAWIResolutionError");
        }
    }
}
