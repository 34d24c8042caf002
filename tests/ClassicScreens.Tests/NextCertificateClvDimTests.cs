using System.Linq;
using NorreRo.CLV.Models;
using NorreRo.CLV.ViewModels;
using NorreRo.CLV.ViewModels.Tests;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;
using Xunit;
using static ClassicScreens.Tests.ClvNavigationTests;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// The classic certificates' next certificate, started in a new container: what a finished certificate stored comes
    /// back where the next one reads it.
    /// </summary>
    [Collection("CLV")]
    public class NextCertificateClvDimTests
    {
        /// <summary>
        /// Two new vehicle scales inspected one after the other, each retaining its fields for the next inspection, two
        /// increasing error-of-indication points read off their loads on both sides and filed by the results screen;
        /// a third scale's inspection offers two points at the second inspection's loads.
        /// </summary>
        [Fact]
        public void A_clv_inspection_retaining_its_fields_offers_the_last_inspection_s_points()
        {
            try
            {
                foreach (var (id, load) in new[] { (8101, 10000.0), (8102, 20000.0) })
                {
                    var (item, certificate) = ClvVehicleWalkTests.Start(60000, 20, DeviceType.VehicleScales_9, TypeOfInspection.Subsequent_A3, $"TECH-{id}-CLV");
                    // A device of its own: its specification read again under its id.
                    certificate.Device.StoredDevice.Id = id;
                    certificate.LoadSpecification();
                    var screens = item.Screens.Items.ToList();
                    int selectionAt = screens.FindIndex(x => x.Name == "TestSelection"), decisionAt = screens.FindIndex(x => x.Name == "Decision");
                    var (navigation, entities) = Navigation(item, certificate);
                    var selection = Entity<TestSelectionViewModel>(entities);
                    selection.InitializeViewModel();
                    (selection.PerformEccentricity, selection.PerformRepeatability, selection.PerformStrainLoad) = (false, false, false);
                    (selection.NumberOfErrorOfIndicationTestPoints, selection.PerformDecreasingErrorOfIndicationTest) = (2, false);
                    XrScResumeTests.Save(selection);
                    Walk(navigation, selectionAt + 1, decisionAt);
                    var eoi = new ErrorOfIndicationTestViewModel(ClvAsLeftResumeTests.Run<ErrorOfIndicationViewModel>(certificate, Options.AsFound), 1, 2, false, 0);
                    (eoi.IncreasingReadings[0].TestLoad, eoi.IncreasingReadings[1].TestLoad) = (load, 40000);
                    (eoi.IncreasingReadings[0].Reading, eoi.IncreasingReadings[1].Reading) = (load - 20, 40020);
                    eoi.Save();
                    certificate.EstablishmentInformationRun.RetainFieldsForNextInspection = true;
                    Decide(entities, DecisionViewModel.DecisionOption.Complete);
                    Walk(navigation, decisionAt + 1, screens.Count);
                    var results = Entity<ResultsViewModel>(entities);
                    (results.IsFocusValid, results.WF0002, results.ORATechId) = (true, 3, "ORA-7");
                    results.AsFoundOption = new EnumListItem<AsFoundResults>(AsFoundResults.Compliant_C, "C");
                    results.InspectionResult = new EnumListItem<InspectionResults>(InspectionResults.InspectionResultVerified_V, "V");
                    results.SealStatus = new EnumListItem<SealStatusOption>(SealStatusOption.SealStatusInitial_1, "1");
                    results.SaveAndClose(null);
                    Assert.Equal("Completed", Queued(certificate.CertificateId).Status);
                }

                var (nextItem, next) = ClvVehicleWalkTests.Start(60000, 20, DeviceType.VehicleScales_9, TypeOfInspection.Subsequent_A3, "TECH-8103-CLV");
                next.Device.StoredDevice.Id = 8103;
                next.LoadSpecification();
                var (_, nextEntities) = Navigation(nextItem, next);
                var nextSelection = Entity<TestSelectionViewModel>(nextEntities);
                nextSelection.InitializeViewModel();
                Assert.Equal((2, false), (nextSelection.NumberOfErrorOfIndicationTestPoints, nextSelection.PerformDecreasingErrorOfIndicationTest));
                XrScResumeTests.Save(nextSelection);
                var nextEoi = new ErrorOfIndicationTestViewModel(ClvAsLeftResumeTests.Run<ErrorOfIndicationViewModel>(next, Options.AsFound), 1, 2, false, 0);
                Assert.Equal(new double?[] { 20000, 40000 }, nextEoi.IncreasingReadings.Select(x => (double?)x.TestLoad));
            }
            finally
            {
                CertificateSpecificationData.Load<CLVInspectionData>(CLVCertificate.NormalDocumentTypeCode).Delete();
            }
        }

        /// <summary>
        /// A new dimensioner certified without its system condition report (as the test selection allows), completed at
        /// its decision and filed; its next certificate, the report chosen again, starts the report unanswered and undated
        /// (the report never done was stored as every item Good, performed on 1 January of year 1).
        /// </summary>
        [Fact]
        public void A_dimensioner_s_next_system_condition_starts_unanswered_after_a_certificate_without_one()
        {
            var (certificate, navigation) = DimensioningDecisionTests.AtDecision(27101, selection =>
                selection.SystemConditionSelection = YesNoNaOption.No);
            DimensioningDecisionTests.Decide(navigation, DecisionOption.Complete);
            BarcodeNavigationTests.Next(navigation);
            DimensioningDecisionTests.Finish(certificate, navigation);
            // Filed as the final screen's save and close files it (with the device's specification).
            BarcodeNavigationTests.Current<NorreRo.Core.ViewModels.MiraCalBaseViewModel<DimensioningCertificate>>(navigation).SaveToQueue(certificate.Complete);

            // The device's next certificate to its decision, its report preset from the specification as its tests are configured.
            var (next, _) = DimensioningDecisionTests.AtDecision(27101);
            var condition = SystemCondition.InitializeSystemCondition(next.Specification.SystemConditionSpecification);
            Assert.Equal((null, null), (condition.DimensionerAlignment, condition.LastPerformedDate));
        }
    }
}
