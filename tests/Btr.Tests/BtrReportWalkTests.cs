using System.Linq;
using Castle.MicroKernel.Registration;
using NorreRo.BTR.Screens.Basic.ViewModel;
using NorreRo.CommonUi.ScreenElements.TestLoad.ViewModel;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Commands;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Candidates;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;

namespace Btr.Tests
{
    /// <summary> A new user's basic test report (the report screen and its elements as the module registers them). </summary>
    public sealed class BtrReportWalkTests
    {
        /// <summary>
        /// Malfunctioning device ticked on the report of a new balance: its reading row drops the as-left stage the test no
        /// longer has, and the report finishes on the hand-entered load read off nominal as found (the row kept the
        /// as-left stage, never to be confirmed, and the report could not be accepted).
        /// </summary>
        [Fact]
        public void A_malfunctioning_device_ticked_on_the_report_finishes_on_its_as_found_reading()
        {
            using var job = new BtrBasicTestJobTests();
            var container = job._fixture.Container;
            container.Register(Component.For<BasicTestStageIndicationViewModel>().ImplementedBy<BtrBasicTestJobTests.StageRow>().IsDefault().LifestyleTransient());
            var report = (BasicTestViewModel)container.Resolve<NorreRo.Engine.ViewModels.Wizard.IWizardViewModel>("BASIC-TEST-REPORT");
            report.Initialize(default).GetAwaiter().GetResult();
            ((TestLoadViewModel<BasicTestPointLoadCandidate>)Assert.Single(report.TestSetup.TestPoints).TestLoad).Load.Value = 100m;

            report.TestConditions.MalfunctioningDevice.Value = true;
            var row = Assert.Single(report.TestExecution.Indications);
            var reading = RangedNumeric.Create(99.5m, null, null, null);
            row.AsFoundIndication.SetIndication(reading, false);
            Assert.True(job.Send(new SetBasicTestReadingCommand { Reading = new BasicTestPointIndicationCandidate { DeviceId = row.DeviceId, ReadingId = row.AsFoundIndication.Id, Value = reading } }).IsSuccess);

            Assert.Null(row.AsLeftIndication);
            Assert.True(report.Save(default).GetAwaiter().GetResult());
        }

        /// <summary>
        /// As found skipped, a load of weights (150 kg of 100 + 50) set, as found offered again: the stage offered again
        /// takes the loads with their weights, which the report's load row and the stored certificate show (it took the
        /// bare load values, and the weights were lost).
        /// </summary>
        [Fact]
        public void A_stage_offered_again_keeps_the_weights_of_its_loads()
        {
            using var fixture = new BtrFixture();
            var tests = fixture.AddDeviceUnderTest(4712);
            // the device's test is running (its weights are looked up in its weight sets)
            fixture.Container.Resolve<NorreRo.Engine.Integration.IWorkflowStateHook>().SetState(new NorreRo.BTR.Workflow.Tests.DeviceTestWorkflowState("TECH-001-121326-BTRM", tests.Id));
            var pieces = new[] { WeightId.Create("WS-9", 100000m, 1).Value, WeightId.Create("WS-9", 50000m, 2).Value };
            Assert.True(tests.SetWeightSets(new DeviceWeightSetsCandidate
            {
                DeviceId = tests.Id, WeightSets = new[] { new WeightSetDto
                {
                    WeightSetNumber = "WS-9", Class = WeightSetClass.M1, Type = PRIRONOR.Certificates.Common.Models.WeightSetType.OIML, WeightSystem = PRIRONOR.Certificates.Common.Models.WeightSystem.Metric,
                    Items = pieces.Select(p => new WeightSetItemDto { WeightId = p, NominalInGrams = p.Nominal, NominalInUoM = p.Nominal / 1000m, NominalUnitOfMeasure = MassUnitOfMeasure.Kilogram }).ToArray()
                } }
            }).IsSuccess);
            Assert.True(tests.SetTestConditions(new BasicTestConditionsCandidate { SkipAsFound = true }).IsSuccess);
            Assert.True(tests.SetTestPoint(new BasicTestPointLoadCandidate
            {
                DeviceId = tests.Id, PointNo = 1, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(150m, null, null, null), UsedWeights = pieces }
            }).IsSuccess);

            Assert.True(tests.SetTestConditions(new BasicTestConditionsCandidate()).IsSuccess);

            Assert.Equal(pieces, tests.AsFound[1].TestLoad.UsedWeightIds);
        }
    }
}
