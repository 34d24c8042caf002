using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using NorreRo.Core.Processes.Implementations;
using NorreRo.Core.ViewModels;
using NorreRo.CwPv.Models;
using NorreRo.CwPv.ViewModels;
using NorreRo.CwPv.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using Classic.Tests;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;

namespace Models.Tests
{
    /// <summary>
    /// CwPv's test screens as its screen factory hands them over (their constructors need WPF, which
    /// does not load here: a screen is built without them, its lists empty, its run holding the
    /// certificate), each filling its rows from its loads as on the screen.
    /// </summary>
    internal static class CwPvScreens
    {
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary> A new 6 kg checkweigher read in 2 g (e 2 g, class XIII(1)) under the chosen specification. </summary>
        public static CwPvCertificate Certificate(Specification specification, ToleranceDivision division = ToleranceDivision.Verify)
        {
            var deviceId = (int)(DateTime.UtcNow.Ticks % 1000000000);
            CwPvCertificateTests.WriteConveyor(deviceId, new AutomaticWeighing.Range { Number = 1, Capacity = 6000, DValue = 2, E = 2 });
            var certificate = CwPvCertificateTests.Start(ClassicHost.Item("CWPV"), deviceId);
            certificate.SpecificationSource = specification;
            certificate.ToleranceDivision = division;
            return certificate;
        }

        public static DynamicWeightTestViewModel DynamicWeight(CwPvCertificate certificate, params double[] loads)
        {
            var screen = Screen<DynamicWeightTestViewModel>(Screen<DynamicWeightViewModel>(certificate), loads.Select(x => new DynamicWeightTestLoad { Load = x, Min = 0, Max = 6000 }).ToList());
            screen.Readings = new ObservableCollection<DynamicWeightTestViewModel.ReadingItem>();
            screen.Readability = certificate.Device.GetReadability(0d);
            screen.NumberOfReadings = loads.Length;
            return screen;
        }

        public static LinearityTestViewModel Linearity(CwPvCertificate certificate, params double[] loads)
        {
            var screen = Screen<LinearityTestViewModel>(Screen<LinearityViewModel>(certificate), loads.Select(x => new TestLoad { Load = x }).ToList());
            screen.Readings = new ObservableCollection<LinearityTestViewModel.ReadingItem>();
            screen.ResetReadings();
            return screen;
        }

        /// <summary> A screen without its constructor: its lists empty; a run holding the certificate, a test screen its run, unit and loads. </summary>
        private static T Screen<T>(object certificateOrRun, object loads = null)
        {
            var vm = RuntimeHelpers.GetUninitializedObject(typeof(T));
            for (var type = typeof(T); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(Fields))
                {
                    if (IsList(field)) field.SetValue(vm, Activator.CreateInstance(field.FieldType));
                    else if (field.Name == "_baseViewModel") field.SetValue(vm, certificateOrRun);
                    else if (field.Name == "_unitOfMeasure") field.SetValue(vm, ((BaseTestRunViewModel<ICwPvCertificate>)certificateOrRun).CurrentCertificate.Device.UnitOfMeasure);
                    else if (field.Name == "<_loads>k__BackingField") field.SetValue(vm, loads);
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(MiraCalBaseViewModel<>))
                    type.GetProperty("CurrentCertificate").SetValue(vm, certificateOrRun);
            }
            return (T)vm;
        }

        private static bool IsList(FieldInfo field)
        {
            try
            {
                return field.FieldType.IsGenericType &&
                       new[] { typeof(List<>), typeof(ObservableCollection<>), typeof(Dictionary<,>) }.Contains(field.FieldType.GetGenericTypeDefinition());
            }
            catch (System.IO.FileNotFoundException) { return false; }
        }
    }

    /// <summary>
    /// Each specification CwPv's options screen offers judges its readings from the shipped lookups:
    /// in service the linearity limit is R 76's in-service one, the standard deviation R 51's in-service
    /// one; under Handbook 44 the standard deviation is R 51's stand-in (Handbook 44's scales code sets none).
    /// </summary>
    public class CwPvSpecificationsTests
    {
        [Fact]
        public void In_service_a_linearity_reading_and_a_package_s_spread_are_judged_by_the_in_service_limits()
        {
            var certificate = CwPvScreens.Certificate(Specification.InService);

            // 2000 g = 1000 d: class III's in-service limit 2 d = 4 g.
            var linearity = CwPvScreens.Linearity(certificate, 2000).Readings.Single();
            Assert.Equal(4, linearity.Tolerance);
            linearity.Reading = 1998;
            Assert.Equal(IndicationResult.Pass, linearity.DeviationResult);
            linearity.Reading = 2006;
            Assert.Equal(IndicationResult.Fail, linearity.DeviationResult);

            // 500 g: R 51's in-service standard deviation 0.2 % = 1 g.
            var package = CwPvScreens.DynamicWeight(certificate, 500).Readings.Single();
            Assert.Equal(1, package.Tolerance);
            package.Deviation = 0.9;
            Assert.Equal(IndicationResult.Pass, package.Result);
        }

        [Fact]
        public void Under_Handbook_44_a_package_s_spread_within_its_stand_in_limit_passes()
        {
            var certificate = CwPvScreens.Certificate(Specification.HandBook44);

            // 500 g: R 51's standard deviation on initial verification 0.16 % = 0.8 g.
            var package = CwPvScreens.DynamicWeight(certificate, 500).Readings.Single();
            Assert.Equal(0.8, package.Tolerance);
            package.Deviation = 0.6;
            Assert.Equal(IndicationResult.Pass, package.Result);
            package.Deviation = 1;
            Assert.Equal(IndicationResult.Fail, package.DeviationResult);
        }
    }
}
