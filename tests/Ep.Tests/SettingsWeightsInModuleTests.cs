using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Castle.MicroKernel.Registration;
using MediatR;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.Core.ViewModels;
using NorreRo.Engine.Application.Commands;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.EP.Screens.Repeatability;
using NorreRo.EP.Screens.Repeatability.ViewModel;
using PRIRONOR.Certificates.Common.Processes.Impl;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.EP.Application.Repeatability.Commands;
using PRIRONOR.Certificates.EP.Application.Repeatability.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Commands;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using EpCertificate = PRIRONOR.Certificates.EP.Storage.Models.EpCertificate;

namespace Ep.Tests
{
    /// <summary>
    /// An F1 weight set saved in the settings (2 kg, 500 g, 20 g and two 200 mg, their conventional masses a little off
    /// nominal), as the settings' equipment list files it in the registry (its weights built as Add Weight builds them,
    /// without their WPF-bound constructors), in an EP certificate for a 6 kg balance in grams: offered on the weight set
    /// screen, it makes up the 520.4 g load typed on a repeatability setup, whose CMV is its weights' and which a resume
    /// reads back. A weight marked in mg has its tolerance in µg, which 063 names "μg" (Greek mu); the stand-in's unit
    /// converter knew only the micro sign, so the set failed to map and was not offered.
    /// </summary>
    public class SettingsWeightsInModuleTests
    {
        private const BindingFlags Instance = BindingFlags.Instance | BindingFlags.NonPublic;

        private static void SaveInSettings()
        {
            var settings = (SettingsViewModel)RuntimeHelpers.GetUninitializedObject(typeof(SettingsViewModel));
            settings.Translations = new TranslationDictionary();
            var list = new EquipmentViewModel(settings);
            var set = (WeightSetViewModel)RuntimeHelpers.GetUninitializedObject(typeof(WeightSetViewModel));
            typeof(BaseEquipmentViewModel).GetField("<ParentViewModel>k__BackingField", Instance).SetValue(set, list);
            typeof(BaseEquipmentViewModel).GetField("<ServiceEquipmentType>k__BackingField", Instance).SetValue(set, new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Id = 1, Name = "Weight Set" });
            typeof(BaseEquipmentViewModel).GetField("<EditingAllowed>k__BackingField", Instance).SetValue(set, true);
            typeof(WeightSetViewModel).GetField("_weightDetailsProcess", Instance).SetValue(set, new WeightDetailsProcess());
            set.AvailableNominals = new ObservableCollection<NominalDisplayViewModel>();
            (set.WeightSetType, set.WeightSystem, set.Class, set.EquipmentNumber, set.IsPrimary) = ("OIML", "Metric", "F1", "WS-1", true);
            var cmv = new[] { 2000.003, 500.0008, 19.99995, 0.20001, 0.19998 };
            typeof(WeightSetViewModel).GetProperty(nameof(WeightSetViewModel.Details)).SetValue(set, new ObservableCollection<WeightSetDetailViewModel>(
                new[] { "2 kg", "500 g", "20 g", "200 mg", "200 mg" }.Select(text => set.AvailableNominals.Single(n => n.Text == text)).Select((nominal, i) =>
                {
                    var weight = (WeightSetDetailViewModel)RuntimeHelpers.GetUninitializedObject(typeof(WeightSetDetailViewModel));
                    typeof(WeightSetDetailViewModel).GetField("_nominal", Instance).SetValue(weight, nominal.NominalBaseValue.Value);
                    typeof(WeightSetDetailViewModel).GetField("_nominalUom", Instance).SetValue(weight, nominal.NominalUom);
                    typeof(WeightSetDetailViewModel).GetField("_conventional", Instance).SetValue(weight, (double?)cmv[i]);
                    return weight;
                })));
            set.RecalculateOrdersInGroups();
            list.Items.Add(set);
            list.Save();
        }

        [Fact]
        public async Task A_weight_set_saved_in_the_settings_is_offered_and_makes_up_a_test_load_that_a_resume_reads_back()
        {
            const string id = "TECH-061-121326-PHARMA";
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            var test = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            var pieces = new[] { WeightId.Create("WS-1", 500m, 1).Value, WeightId.Create("WS-1", 20m, 1).Value, WeightId.Create("WS-1", 0.2m, 1).Value, WeightId.Create("WS-1", 0.2m, 2).Value };
            string file;
            using (var run = EpResumeWalkTests.Run(data, id))
            {
                var container = run._fixture.Container;
                var mediator = container.Resolve<IMediator>();
                SaveInSettings();
                await EpResumeWalkTests.NewCertificate(mediator, id);
                var offered = Assert.Single((await mediator.Send(new GetAvailableWeightSetsQuery())).Value);
                Assert.True((await mediator.Send(new SetSelectedWeightSetsCommand { WeightSets = new SelectWeightSetsCandidate { WeightSets = new[] { offered }, UseCmv = true } })).IsSuccess);
                await mediator.Send(new SetTestMethodsCommand
                {
                    Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteLinearity = true,
                    RepeatabilityTests = new[] { new RepeatabilityTestSetupDto { Id = test.Id, Source = TestSource.Spec, Title = "R1",
                        Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(500m, null, null, null), TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } } } }
                });
                await mediator.Send(new SetupRepeatabilityTestCommand { TestId = test });
                EpScreenWalkTests.Register(container, data, "InstallRepeatability", Component.For<RepeatabilityTranslations>(), Component.For<RepeatabilityExecutionTranslations>());
                container.Resolve<IWorkflowStateHook>().SetState(new TestWorkflowState<TestId>(id, test));
                var setup = (RepeatabilityTestSetupViewModel)container.Resolve<IScreenElement>("REPEATABILITY-TEST-SETUP");
                EpScreenWalkTests.Type(() => setup.Initialize(CancellationToken.None).GetAwaiter().GetResult());

                EpScreenWalkTests.Type(() => setup.TestLoad.SetValue(520.4m, PRIRONOR.WPF.MVVM.ValueChangeEvents.All));

                var load = (await mediator.Send(new GetRepeatabilityTestSetupQuery { Id = test })).TestLoad.Value;
                Assert.Equal((520.4m, 520.40074m), (load.TestLoad.OriginalValue, load.Cmv.Value.OriginalValue));
                Assert.Equal(pieces, load.UsedWeights);
                file = await container.Resolve<IStorageRegistry>().GetRegisteredResolvers<EpCertificate>().Single().GetLocation(CancellationToken.None);
            }

            using var next = EpResumeWalkTests.Run(data, id);
            var resolver = await next._fixture.Container.Resolve<IModelStorageResolverFactory>().CreateResolver<EpCertificate>(id, "PHARMA", file, CancellationToken.None);
            next._fixture.Container.Resolve<IStorageRegistry>().RegisterStorage(resolver);
            Assert.True((await next._fixture.Container.Resolve<IMediator>().Send(new LoadCertificateCommand
            {
                ResumeCertificateData = new ResumeCertificateCandidate { CertificateId = id, CertificateCode = "PHARMA", CertificatePath = file, ArmDevice = CertificateJobTests.Balance() }
            })).IsSuccess);
            var restored = (await next._fixture.Container.Resolve<IEntityRepository<EpCertificateModel>>().GetFromRepository(CancellationToken.None)).Tests.AsFound.RepeatabilityTests.Values.Single().Point.TestLoad;
            Assert.Equal(520.40074m, restored.Cmv.Value.OriginalValue);
            Assert.Equal(pieces, restored.UsedWeightIds);
        }
    }
}
