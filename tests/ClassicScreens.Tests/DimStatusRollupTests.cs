using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.Dimensioning.Installers;
using NorreRo.Dimensioning.Process.Implementation;
using NorreRo.Dimensioning.ViewModel;
using NorreRo.Dimensioning.ViewModel.Decision;
using NorreRo.Dimensioning.ViewModel.DimensionalPerformance;
using NorreRo.Dimensioning.ViewModel.DimensionalPerformance.Static;
using NorreRo.Dimensioning.ViewModel.EquipmentSelection;
using NorreRo.Dimensioning.ViewModel.Final;
using NorreRo.Dimensioning.ViewModel.SystemCondition;
using NorreRo.Dimensioning.ViewModel.TestSelection;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Test;
using Xunit;
using static ClassicScreens.Tests.BarcodeNavigationTests;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Dimensioning's status roll-ups, as the DIM item's navigation walks a new static dimensioner with its performance
    /// test selected: the performance readings 0.5 cm above and 1.5 cm below the box (its tolerance, the readability,
    /// 0.5 cm), the accuracy read at its limit both ways, completed at the decision and filed.
    /// </summary>
    public class DimStatusRollupTests
    {
        /// <summary> The static performance test of a run as its constructor builds it (its collection views are WPF's). </summary>
        private static StaticDimensionalPerformanceViewModel Performance(DimensioningTestContainerViewModel run)
        {
            var procedure = run.CurrentCertificate.TestProcedures.DimensionalPerformanceTest;
            var test = (StaticDimensionalPerformanceViewModel)RuntimeHelpers.GetUninitializedObject(typeof(StaticDimensionalPerformanceViewModel));
            void Set(Type type, string field, object value) => type.GetField(field, XrScResumeTests.Members).SetValue(test, value);
            Set(typeof(BaseTestViewModel<DimensioningCertificate>), "_baseViewModel", run);
            Set(typeof(BaseValidatingViewModel), "localMessages", new ObservableCollection<Message>());
            Set(typeof(BaseValidatingViewModel), "messages", new ObservableCollection<Message>());
            Set(typeof(BaseTestProcedureViewModel), "<IsAsLeft>k__BackingField", run.IsAsLeftTest);
            Set(typeof(BaseTestProcedureViewModel), "selectedBox", procedure.MinimumObjectTest.SelectedEquipment);
            test.TestProcedure = procedure;
            Set(typeof(StaticDimensionalPerformanceViewModel), "testPointCreator",
                (Func<bool, int, string, Reading, Reading, Reading, TestPoint<LocationOption>>)TestPoint<LocationOption>.InitializeTestPointForOption);
            Set(typeof(StaticDimensionalPerformanceViewModel), "readingCreator", (Func<string, double, double, IndicationResult, Reading>)Reading.InitializeReading);
            Set(typeof(BasePerformanceTestProcedureViewModel), "_maxAssessmentSelectedBox", procedure.MaximumObjectTest.SelectedEquipment);
            Set(typeof(BasePerformanceTestProcedureViewModel), "_performMinObjectAssessmentSelectedOption", procedure.MinimumObjectAssessmentPerformed ? YesNoNaOption.Yes : YesNoNaOption.No);
            Set(typeof(BasePerformanceTestProcedureViewModel), "_performMaxObjectAssessmentSelectedOption", procedure.MaximumObjectAssessmentPerformed ? YesNoNaOption.Yes : YesNoNaOption.No);
            Set(typeof(BasePerformanceTestProcedureViewModel), "_useCustomBoxForMinAssessmentSelectedOption", (YesNoNaOption?)YesNoNaOption.No);
            Set(typeof(BasePerformanceTestProcedureViewModel), "_useCustomBoxForMaxAssessmentSelectedOption", (YesNoNaOption?)YesNoNaOption.No);
            var testValue = typeof(BaseTestProcedureViewModel).GetMethod("InitializeTestValue", XrScResumeTests.Members);
            typeof(BaseTestProcedureViewModel).GetProperty("TestValue").SetValue(test, testValue.Invoke(test, new object[] { procedure.MinimumObjectTest.SelectedEquipment, true }));
            Set(typeof(BasePerformanceTestProcedureViewModel), "<MaxAssessmentTestValue>k__BackingField", testValue.Invoke(test, new object[] { procedure.MaximumObjectTest.SelectedEquipment, true }));
            var configuration = run.CurrentCertificate.Device.Configuration;
            test.Readings = new ObservableCollection<BaseTestReadingItemViewModel>(
                new[] { (procedure.MinimumObjectTest, true), (procedure.MaximumObjectTest, false) }.SelectMany(a => a.Item1.TestPoints.Select(x =>
                    StaticPerformanceReadingViewModel.InitializeReading(test, a.Item1.SelectedEquipment.GetDimension(configuration.UnitOfMeasure),
                        configuration.Readability, a.Item1.Tolerance, run.IsAsLeftTest, a.Item2, x))));
            test.IsFocusValid = true;
            run.AddTest(test);
            return test;
        }

        [Fact]
        public void A_performance_test_with_a_reading_past_its_tolerance_fails_and_so_does_the_filed_certificate()
        {
            // The test selection: the performance test chosen besides the system condition and the accuracy test, no clipping.
            var (certificate, navigation) = DimensioningDecisionTests.AtDecision(27064, selection =>
                (selection.DimensionalPerformanceSelection, selection.FieldOfViewClippingSelection) = (YesNoNaOption.Yes, YesNoNaOption.No), asFound =>
            {
                DimensioningDecisionTests.Read(DimensioningDecisionTests.Accuracy(asFound), 0.5, -0.5);
                var performance = Performance(asFound);
                DimensioningDecisionTests.Read(performance, 0.5, -1.5);
                Assert.Contains(performance.Readings.Cast<StaticPerformanceReadingViewModel>(), x => x.Height.Status == IndicationResult.Fail);
            });
            DimensioningDecisionTests.Decide(navigation, DecisionOption.Complete);
            Next(navigation);
            Assert.Equal(IndicationResult.Warn, DimensioningDecisionTests.Finish(certificate, navigation).TestProcedureStatus);

            // The file stores the overall verdict as its name.
            Assert.Equal("Fail", certificate.Serialize().SelectSingleNode("//OverallTestStatus").InnerText);
            var filed = ModuleHost.Reloaded<DimensioningCertificate>(certificate, typeof(DimensioningCertificateFactory)).TestProcedures;
            Assert.Equal(IndicationResult.Fail, filed.DimensionalPerformanceTest.TestProcedureStatus);
            Assert.Equal(IndicationResult.Fail, filed.OverallTestStatus);
        }
    }
}
