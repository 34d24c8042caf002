using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.FLV.Installers;
using NorreRo.FLV.ViewModels.Tests;
using NorreRo.FLV.ViewModels;
using NorreRo.FLV.ViewModels.Tests.EccentricityNonTruck;
using NorreRo.FLV.ViewModels.Tests.ErrorOfIndication;
using NorreRo.FLV.ViewModels.Tests.ReadingItems;
using NorreRo.FLV.ViewModels.Tests.Repeatability;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;
using Xunit;
using Range = PRIRONOR.Certificates.Common.Models.Range;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// FLV's weighing tests (the screens' view models need WPF, which does not load here, so the
    /// readings go through the screens' own calculations over the certificate's device): the
    /// repeatability, eccentricity and error-of-indication verdicts against the MPE of the load,
    /// kept in the certificate through a save and reload.
    /// </summary>
    [Collection("FLV")]
    public class FlvWeighingTestsTests
    {
        /// <summary> Read back from the XML the certificate saves (the factory's resume registers one certificate per type and run). </summary>
        private static FLVCertificate Reloaded(IFLVCertificate certificate)
        {
            using (var reader = new System.Xml.XmlNodeReader(certificate.Serialize()))
                return (FLVCertificate)new System.Xml.Serialization.XmlSerializer(typeof(FLVCertificate)).Deserialize(reader);
        }

        internal static IFLVCertificate NewCertificate(TypeOfInspection inspection = TypeOfInspection.PeriodicInspection)
        {
            var certificate = ModuleHost.Certificate<IFLVCertificate>(new CertificateInstaller());
            certificate.Code = certificate.StartCode = "FLV";
            certificate.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            certificate.InspectionData.InspectionType = inspection;
            return certificate;
        }

        /// <summary> What a test screen of the certificate tells the MPE and reading calculations. </summary>
        private class Load : IEccentricityMpeCalculationData
        {
            private readonly IFLVCertificate _certificate;
            public Load(IFLVCertificate certificate, double weightApplied) { _certificate = certificate; WeightApplied = weightApplied; }
            public double WeightApplied { get; }
            public Range CurrentTestRange => _certificate.Device.Ranges[0];
            public Range FinestRange => _certificate.Device.GetRange(RangeOption.FinestRange);
            public Range CurrentWeightRange => GetWeightRange(WeightApplied);
            public bool IsPeriodicInspection => _certificate.InspectionData.InspectionType == TypeOfInspection.Periodic;
            public bool IsMultiRange => _certificate.Device.InstrumentType == RangeType.MultiRange;
            public bool IsMultiInterval => _certificate.Device.InstrumentType == RangeType.MultiInterval;
            public string CertificateDeviceClass => _certificate.Device.Class;
            public Range GetWeightRange(double weightApplied) => _certificate.Device.GetRangeByLoad(weightApplied);
            public double Mpe => new EccentricityNonTruckViewModelCalculations((IEccentricityMpeCalculationData)this).MPE;
        }

        private class RepeatabilityTest : IRepeatabilityTestViewModelData
        {
            public RepeatabilityTest(Load load, FlvTestMethod method) { Load = load; Method = new EnumListItem<FlvTestMethod>(method, method.ToString()); }
            public Load Load { get; }
            public EnumListItem<FlvTestMethod> Method { get; }
            public double? WeightApplied => Load.WeightApplied;
            public NumberDisplay RangeVerification => Load.CurrentWeightRange.Verification;
            public IndicationResult? Result => null;
            public double MPE => Load.Mpe;
        }

        private class RepeatabilityReading : IRepeatabilityReadingItemData
        {
            public IRepeatabilityTestViewModelData TestViewModel { get; set; }
            public double? Indication { get; set; }
            public double? Delta { get; set; }
        }

        private static RepeatabilityReadingItemCalculations Reading(RepeatabilityTest test, double indication, double? delta = null) =>
            new RepeatabilityReadingItemCalculations(new RepeatabilityReading { TestViewModel = test, Indication = indication, Delta = delta });

        private class EoiReading : IErrorOfIndicationReadingViewModelData
        {
            public Load Load { get; set; }
            public FlvTestMethod? Method { get; set; }
            public double? Indication { get; set; }
            public double? Delta { get; set; }
            public double? ErrorAoZ { get; set; }
            public double WeightApplied => Load.WeightApplied;
            public bool IsDeltaRangeRule => false;
            public bool IsMultiRange => Load.IsMultiRange;
            public bool IsMultiInterval => Load.IsMultiInterval;
            public Range CurrentRange => Load.CurrentTestRange;
            public Range CurrentWeightRange => Load.CurrentWeightRange;
            public double ErrorReadability => Load.CurrentWeightRange.Verification.ActualValue / 10;
            IErrorOfIndicationTestModelData ITestReadingViewModelData<IErrorOfIndicationTestModelData>.TestViewModel => null;
        }

        private static ErrorOfIndicationReadingCalculations Eoi(Load load, FlvTestMethod method, double indication, double? delta = null, double? errorAtZero = null) =>
            new ErrorOfIndicationReadingCalculations(new EoiReading { Load = load, Method = method, Indication = indication, Delta = delta, ErrorAoZ = errorAtZero },
                new EccentricityNonTruckViewModelCalculations((IEccentricityMpeCalculationData)load));

        /// <summary> The tare simulator's readings (no tare entered), each with the error and MPE the screen's own calculations give it. </summary>
        private class TareReadings : ITareSimulatorData
        {
            public double? TareValue => null;
            public IEnumerable<ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel> IncreasingReadings { get; set; }
            public IEnumerable<ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel> DecreasingReadings { get; set; }
        }

        private static ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel Row(IFLVCertificate certificate, double load, double indication)
        {
            var type = typeof(ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel);
            var row = (ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel)RuntimeHelpers.GetUninitializedObject(type);
            type.GetField("_weightApplied", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(row, load);
            type.GetField("_calculations", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(row, Eoi(new Load(certificate, load), FlvTestMethod.Scheet, indication));
            return row;
        }

        /// <summary> The zero check entered before the points: its error and verdict. </summary>
        private class Zero : IAccuracyOfZero
        {
            public double? ErrorAoz { get; set; }
            public IndicationResult? ResultAoz { get; set; } = IndicationResult.Pass;
            public bool NaChecked { get; set; }
            public bool IsNaCheckVisible => false;
            public string Title => "Zero";
            public PRIRONOR.Certificates.Common.Utils.TranslationDictionary Translations => null;
            public double WeightAppliedAoz { get; set; }
            public double WeightAppliedAozInterval => 0;
            public bool IsEditingEnabled => true;
            public double WeightAppliedAozMax => 0;
            public double WeightAppliedAozMin => 0;
            public string Unit => "kg";
            public double MpeAoz => 0;
            public string MpeAozFormat => null;
            public bool DeltaVisible => false;
            public double? IndicationAoz { get; set; }
            public double IndicationAozMin => 0;
            public double IndicationAozInterval => 0;
            public string IndicationAozFormat => null;
            public double IndicationAozIncrement => 0;
            public double IndicationAozDecrement => 0;
            public double? DeltaAoz { get; set; }
            public double DeltaAozInterval => 0;
            public string DeltaAozFormat => null;
            public double DeltaAozMinimum => 0;
            public string ErrorAozFormat => null;
        }

        /// <summary> A truck scale's eccentricity test as its points and verdict read it. </summary>
        private class EccentricityTest : Load, IEccentricityTruckTestViewModelData
        {
            public EccentricityTest(IFLVCertificate certificate, double weightApplied, FlvTestMethod method) : base(certificate, weightApplied) =>
                Method = new EnumListItem<FlvTestMethod>(method, method.ToString());
            public EnumListItem<FlvTestMethod> Method { get; }
            public double? Range => null;
            public double MPE => Mpe;
            public void OnReadingChanged() { }
            public Zero AccuracyOfZero { get; } = new Zero();
            IAccuracyOfZero IEccentricityTestViewModel.AccuracyOfZero => AccuracyOfZero;
            public ObservableCollection<EccentricityReadingItem> Readings { get; } = new ObservableCollection<EccentricityReadingItem>();
            public bool AnyReadingsWithEmptyResult => Readings.Any(r => r.Result == null);
            public EccentricityReadingItem Point(double indication, double? delta = null)
            {
                var reading = new EccentricityReadingItem(this, Readings.Count + 1) { Indication = indication, Delta = delta };
                Readings.Add(reading);
                return reading;
            }
        }

        /// <summary> A platform (non-truck) scale's eccentricity test: the same points under a scale type. </summary>
        private class PlatformTest : EccentricityTest, IEccentricityNonTruckTestViewModelData
        {
            public PlatformTest(IFLVCertificate certificate) : base(certificate, 10, FlvTestMethod.Shift) { }
            public EnumListItem<ScaleType> ScaleType { get; } =
                new EnumListItem<ScaleType>(PRIRONOR.Certificates.FLV.Models.ScaleType.OrdinaryDigital, "OrdinaryDigital");
            public bool AnyReadingsFailed => Readings.Any(r => r.Result == IndicationResult.Fail);
        }

        [Fact]
        public void An_eccentricity_point_past_the_MPE_fails_the_truck_scale_test()
        {
            var test = new EccentricityTest(NewCertificate(), 10, FlvTestMethod.Shift);
            var verdict = new EccentricityTruckViewModelCalculations(test);

            Assert.Equal(IndicationResult.Pass, test.Point(10.01).Result);
            test.Point(9.99);
            Assert.Equal(IndicationResult.Pass, verdict.Result);
            Assert.Equal(IndicationResult.Fail, test.Point(10.03).Result);
            Assert.Equal(IndicationResult.Fail, verdict.Result);
            Assert.Equal(IndicationResult.Fail, test.Readings[2].GetReading().Result);
        }

        [Fact]
        public void An_eccentricity_point_past_the_MPE_fails_and_gives_the_platform_scale_test_a_warning()
        {
            var test = new PlatformTest(NewCertificate());
            var verdict = new EccentricityNonTruckViewModelCalculations(test);

            test.Point(10.01);
            Assert.Equal(IndicationResult.Pass, verdict.Result);
            Assert.Equal(IndicationResult.Fail, test.Point(10.03).Result);
            Assert.Equal(IndicationResult.Warn, verdict.Result);
        }

        [Fact]
        public void The_substitution_method_reads_an_eccentricity_point_at_its_change_point_less_the_error_at_zero()
        {
            var test = new EccentricityTest(NewCertificate(), 10, FlvTestMethod.SubstitutionMethod);
            test.AccuracyOfZero.ErrorAoz = 0.002;

            Assert.Null(test.Point(10.01).WeighError);
            Assert.Equal(0.010, test.Point(10.01, 0.003).WeighError.Value, 6);
        }

        [Fact]
        public void Repeatability_readings_at_ten_kilograms_pass_within_two_intervals_and_are_read_back_from_the_saved_certificate()
        {
            var certificate = NewCertificate();
            var test = new RepeatabilityTest(new Load(certificate, 10), FlvTestMethod.TwoLoad);
            Assert.Equal(0.02, test.MPE, 6);

            var readings = new[] { 10.01, 10.0, 9.99 }.Select(i => Reading(test, i)).ToList();
            Assert.All(readings, r => Assert.Equal(IndicationResult.Pass, r.Result));
            certificate.Repeatability.Tests.Add(new PRIRONOR.Certificates.FLV.Models.RepeatabilityTest
            {
                Method = FlvTestMethod.TwoLoad, WeightApplied = 10, MPE = test.MPE, NumOfPoints = 3,
                TestPoints = readings.Select(r => new PRIRONOR.Certificates.FLV.Models.RepeatabilityReading { Error = r.WeighError, Result = r.Result }).ToList(),
                Result = IndicationResult.Pass,
            });

            var reloaded = Reloaded(certificate).Repeatability.Tests.Single();

            Assert.Equal(FlvTestMethod.TwoLoad, reloaded.Method);
            Assert.Equal(new double?[] { 0.01, 0, -0.01 }, reloaded.TestPoints.Select(p => (double?)System.Math.Round(p.Error.ActualValue, 6)));
            Assert.All(reloaded.TestPoints, p => Assert.Equal(IndicationResult.Pass, p.Result));
        }

        [Fact]
        public void An_error_of_indication_past_its_MPE_fails_and_one_within_it_passes()
        {
            var load = new Load(NewCertificate(), 10);

            Assert.Equal(IndicationResult.Pass, Eoi(load, FlvTestMethod.Scheet, 10.01).Result);
            Assert.Equal(IndicationResult.Fail, Eoi(load, FlvTestMethod.OneTenthE, 9.97).Result);
        }

        [Fact]
        public void The_e_equals_d_method_takes_the_change_point_less_the_error_at_zero_and_needs_the_delta()
        {
            var load = new Load(NewCertificate(), 10);

            Assert.Null(Eoi(load, FlvTestMethod.EEqualD, 10.02).WeighError);
            Assert.Equal(0.018, Eoi(load, FlvTestMethod.EEqualD, 10.02, 0.004, 0.003).WeighError.Value, 6);
        }

        [Fact]
        public void A_repeatability_reading_past_its_MPE_fails_and_one_on_it_is_a_warning()
        {
            var test = new RepeatabilityTest(new Load(NewCertificate(), 10), FlvTestMethod.TwoLoad2);

            Assert.Equal(IndicationResult.Fail, Reading(test, 10.03).Result);
            Assert.Equal(IndicationResult.Warn, Reading(test, 9.98).Result);
        }

        [Fact]
        public void The_four_load_method_adds_half_an_interval_less_the_delta_and_needs_the_delta()
        {
            var test = new RepeatabilityTest(new Load(NewCertificate(), 10), FlvTestMethod.FourLoad);

            Assert.Null(Reading(test, 10.02).WeighError);
            Assert.Equal(0.018, Reading(test, 10.02, 0.007).WeighError.Value, 6);
        }

        [Fact]
        public void A_decreasing_curve_that_meets_the_tare_band_only_at_its_step_corner_fails_the_tare_simulator()
        {
            var certificate = NewCertificate();
            var readings = new TareReadings
            {
                // No error going up: the band's upper edge is the MPE, 0.01 up to 5 kg and 0.02 above.
                IncreasingReadings = new[] { Row(certificate, 0, 0), Row(certificate, 5, 5), Row(certificate, 10, 10) },
                // Going down, 0.02 at zero (above the edge) falling to none at 10 kg: it meets the edge at the corner (5, 0.01).
                DecreasingReadings = new[] { Row(certificate, 0, 0.02), Row(certificate, 10, 10) },
            };

            Assert.False(new TareSimulatorTest(readings).Perform());
        }

        [Fact]
        public void An_off_centre_zero_reading_passes_within_a_quarter_interval_and_fails_beyond_it()
        {
            var reading = new EccentricityAOZReadingItem(0.01, 0.001);
            reading.SetMethod(FlvTestMethod.TwoLoad);
            reading.SetWeightApplied(0);

            reading.Indication = 0.002;
            Assert.Equal(IndicationResult.Pass, reading.Result);
            reading.Indication = 0.003;
            Assert.Equal(IndicationResult.Fail, reading.Result);
        }

        [Fact]
        public void The_MPE_grows_by_load_band_and_is_halved_outside_a_periodic_inspection()
        {
            var periodic = NewCertificate();
            Assert.Equal(0.01, new Load(periodic, 5).Mpe, 6);
            Assert.Equal(0.02, new Load(periodic, 10).Mpe, 6);
            Assert.Equal(0.005, new Load(NewCertificate(TypeOfInspection.InitialInspection), 5).Mpe, 6);
        }
    }
}
