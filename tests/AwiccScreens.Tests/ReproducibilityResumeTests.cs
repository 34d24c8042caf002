using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Master;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.AWICC.Screens.CommonElements.Indications;
using NorreRo.AWICC.Screens.CommonElements.Indications.Factories;
using NorreRo.AWICC.Screens.DynamicReproducibility;
using NorreRo.AWICC.Screens.DynamicReproducibility.ViewModel;
using NorreRo.AWICC.Services;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AdvanceCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.CreateTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.AddOrUpdateArticle;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetDynamicReproducibilityTestPlanMatrix;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The DYNAMIC-REPRODUCIBILITY screen over a certificate resumed in a new process, and the tolerance a package
    /// added on a device whose range has no e is judged by.
    /// </summary>
    public sealed class ReproducibilityResumeTests : IDisposable
    {

        private readonly AwiccHost _first = new AwiccHost();
        private AwiccHost _host;

        public ReproducibilityResumeTests() => _host = _first;

        public void Dispose()
        {
            if (_host != _first)
                _host.Dispose();
            _first.Dispose();
        }

        private T Unset<T>() where T : class => new ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(new Unused());

        /// <summary> A new certificate of the host's checkweigher or of the ranges given, at As Found, with its dynamic test load. </summary>
        private async Task NewCertificate(params AutomaticWeighing.Range[] ranges)
        {
            if (ranges.Length > 0)
                using (var file = System.IO.File.Create(System.IO.Path.Combine(_first.Root, "automaticWeighing", "42.xml")))
                    new System.Xml.Serialization.XmlSerializer(typeof(AutomaticWeighing.Device)).Serialize(file, new AutomaticWeighing.Device
                    {
                        AutomaticWeighingType = AutomaticWeighingType.Check, Class = "XIII_1",
                        MassUnitOfMeasure = MassUnitOfMeasure.Gram, SpeedUnitOfMeasure = SpeedUnitOfMeasure.MetersPerMinute, LengthUnitOfMeasure = LengthUnitOfMeasure.Millimeter,
                        Conveyors = new[] { new AutomaticWeighing.Conveyor { Number = 1, Ranges = ranges } },
                        Lanes = new[] { new AutomaticWeighing.Lane { Number = 1 } }
                    });
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new AdvanceCertificateCommand(true, false)));
            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicTestLoadCommand()));
        }

        /// <summary> Article A-1 on lane 1, conveyor 1, as the dynamic test load screen adds it. </summary>
        private async Task<Result<Unit, IValidationState>> AddArticle(decimal net, decimal gross)
        {
            var settings = await _host.Container.Resolve<IDeviceSettingsService>().GetDeviceSettings(CancellationToken.None);
            return await _host.Mediator.Send(new AddOrUpdateArticleCommand
            {
                Article = new ArticleDto
                {
                    Name = "A-1", TestLoadId = "A-1", NominalNetWeight = net, NominalTareWeight = gross - net, NominalGrossweight = gross, Speed = 30m, TargetThroughput = 60m,
                    Length = 100m, Width = 50m, Height = 40m, Conveyors = new ReadOnlyCollection<int>(new[] { 1 }), DeviceSettings = settings
                },
                DeviceSettings = settings
            });
        }

        /// <summary> The screen as the dynamic tests sub-workflow shows it for article A-1, lane 1, conveyor 1. </summary>
        private DynamicReproducibilityViewModel Open()
        {
            var c = _host.Container;
            var state = new WorkflowStateHook();
            state.SetState(new ProgressScreenSubWorkflowState("C-42", "AsFound", "A-1", 1, 1));
            c.Register(Component.For<IWorkflowStateHook>().Instance(state).Named("DYNAMIC-TESTS-STATE").IsDefault(),
                Component.For<IWizardViewModel, DynamicReproducibilityViewModel>().ImplementedBy<DynamicReproducibilityViewModel>().Named("DYNAMIC-REPRODUCIBILITY").LifestyleTransient(),
                Component.For<DynamicReproducibilityTestIndicationViewModel>().LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<DynamicReproducibilityTestResultsViewModel>().Named("DYNAMIC-REPRODUCIBILITY-TEST-RESULTS").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<DynamicReproducibilityTestExecutionViewModel>().Named("DYNAMIC-REPRODUCIBILITY-TEST-EXECUTION").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<DynamicReproducibilityTestSetupViewModel>().Named("DYNAMIC-REPRODUCIBILITY-TEST-SETUP").LifestyleTransient(),
                Component.For<IIndicationViewModelFactory>().AsFactory(),
                Component.For<DynamicReproducibilityTranslations>(), Component.For<CommonValidationTranslations>(), Component.For<MasterTranslations>(),
                Component.For<IHeaderModel>().Instance(Unset<IHeaderModel>()), Component.For<IDialogService>().Instance(Unset<IDialogService>()),
                Component.For<IDirectConnectionService>().Instance(Unset<IDirectConnectionService>()), Component.For<IIndicationUSBService>().Instance(Unset<IIndicationUSBService>()),
                Component.For<IVisualizationService>().Instance(Unset<IVisualizationService>()), Component.For<IAuditabilityDialogFactory>().Instance(Unset<IAuditabilityDialogFactory>()));
            return (DynamicReproducibilityViewModel)c.Resolve<IWizardViewModel>("DYNAMIC-REPRODUCIBILITY");
        }

        /// <summary>
        /// A reproducibility test whose readings are taken below and above the 100 g reference, suspended before Next,
        /// shows in the resumed process its five weighings and 100 g / 125 g reference weights (its setup was not
        /// stored, so it read back 0 weighings, the screen was invalid and a restart made no readings); it is valid
        /// there and its restart starts five readings again at the reference.
        /// </summary>
        [Fact]
        public async Task A_reproducibility_test_keeps_its_setup_through_a_resume_and_restarts_there()
        {
            await NewCertificate();
            AwiccHost.Ok(await AddArticle(100m, 125m));
            AwiccHost.Ok(await _host.Mediator.Send(new SetDynamicReproducibilityTestPlanMatrixCommand(true)));
            var screen = Open();
            await screen.Initialize(CancellationToken.None);
            foreach (var (reading, value) in screen.TestExecution.Indications.Value.Zip(new[] { 99.8m, 100.3m, 100.1m, 99.9m, 100.2m }))
                await (Task)typeof(IndicationViewModel).GetMethod("Confirm", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(reading, new object[] { (decimal?)value });

            AwiccHost.Ok(await _host.Mediator.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(_host.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));
            _host = new AwiccHost(_first.Root);
            AwiccHost.Ok(await _host.Mediator.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));
            screen = Open();
            await screen.Initialize(CancellationToken.None);

            var setup = screen.TestSetup;
            Assert.Equal((5, 100m, 125m), (setup.NumberOfRepeatingWeighings.Value, setup.ReferenceNetWeight.Value, setup.ReferenceGrossWeight.Value));
            Assert.True(screen.IsValid);
            Assert.True(screen.CanBeRestarted.Value);
            await screen.Restart(ValueChangeReason.IncorrectWeight, CancellationToken.None);
            Assert.Equal(5, screen.TestExecution.Indications.Value.Count);
            Assert.All(screen.TestExecution.Indications.Value, r => Assert.Equal((100m, false), (r.Indication.Value, r.IsConfirmed.Value)));
        }

        /// <summary>
        /// A 3000 g checkweigher whose 1500 g range has e 0.5 g and whose 3000 g range has none takes an OIML tolerance
        /// (only a device with no e at all has it locked): the repeatability test of a 2000 g package, weighed in the
        /// range without e, finds no tolerance and is not created (the tolerance lookup threw on the missing e, so the
        /// repeatability screen threw on opening).
        /// </summary>
        [Fact]
        public async Task A_repeatability_test_in_a_range_without_e_finds_no_OIML_tolerance()
        {
            await NewCertificate(new AutomaticWeighing.Range { Number = 1, Capacity = 1500m, DValue = 0.5m, E = 0.5m }, new AutomaticWeighing.Range { Number = 2, Capacity = 3000m, DValue = 1m });
            AwiccHost.Ok(await AddArticle(2000m, 2100m));
            AwiccHost.Ok(await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(false, false), new TolerancesToApplyDto(false, false, true, false, false, false), false)));

            var id = new CertificateTestIdDto { Stage = "AsFound", ArticleId = "A-1", LaneNumber = 1, ConveyorNumber = 1 };
            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicRepeatabilityTestCommand(id)));
            var stored = await _host.Container.Resolve<IDynamicRepeatabilityTestRepository>().GetAsync(PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects.CertificateTestId.Create("AsFound", "A-1", 1, 1).Value, CancellationToken.None);
            Assert.Null(stored.Value);
        }
    }
}
