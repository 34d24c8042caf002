using System.Linq;
using Castle.MicroKernel.Registration;
using NorreRo.BTR.Screens.Basic.ViewModel;
using NorreRo.CommonUi.ScreenElements.TestLoad.ViewModel;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Commands;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.Shared.Types;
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
    }
}
