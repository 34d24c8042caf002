using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using TestLoad = NorreRo.Core.Models.TestLoad;

namespace NorreRo.Acc.Models
{
    /// <summary>
    /// The loads an ACC test starts with. As left, a test keeps the loads it had as found, locked.
    /// </summary>
    public static class AccTestLoads
    {
        private const int DefaultNumberOfErrorOfIndicationPoints = 5;
        private const int DefaultNumberOfRepeatabilityReadings = 10;

        /// <summary>
        /// The error of indication points: the method's number of points spread evenly up to the
        /// capacity (each rounded to the readability at it), with the method's additional and the
        /// device's specialised points (each with its tare) in load order.
        /// </summary>
        public static IList<TestLoad> ErrorOfIndication(IAccCertificate certificate)
        {
            var asFound = certificate.ErrorOfIndication.Tests.FirstOrDefault();
            if (certificate.CurrentOption == Options.AsLeft && asFound != null && asFound.Readings.Any())
                return asFound.Readings.OrderBy(x => x.TestPoint)
                    .Select(x => new TestLoad { Load = x.TestLoad?.Actual, Tare = x.Tare?.Actual, IsLocked = true }).ToList();

            var device = certificate.Device;
            var max = device.GetMaxCapacity();
            var points = certificate.NumberOfErrorOfIndicationPoints > 0 ? certificate.NumberOfErrorOfIndicationPoints : DefaultNumberOfErrorOfIndicationPoints;
            var loads = Enumerable.Range(1, points)
                .Select(i => max * i / points)
                .Select(load => new TestLoad { Load = load.RoundToNearest(device.GetReadability(load)), Min = 0, Max = max })
                .ToList();
            var extra = (certificate.AdditionalPoints ?? new List<ErrorOfIndicationPoint>())
                .Concat(certificate.ErrorOfIndicationOptions?.SpecializedErrorOfIndicationPoints ?? new List<ErrorOfIndicationPoint>());
            loads.AddRange(extra.Where(x => x.Load?.Actual != null)
                .Select(x => new TestLoad { Load = x.Load.Actual, Tare = x.Tare?.Actual, Min = 0, Max = max }));
            return loads.OrderBy(x => x.Load).ThenBy(x => x.Tare ?? 0).ToList();
        }

        /// <summary> The eccentricity load: the device's reference weight, else a third of the capacity (rounded to the readability). </summary>
        public static TestLoad Eccentricity(IAccCertificate certificate)
        {
            var asFound = certificate.Eccentricity.Tests.FirstOrDefault();
            if (certificate.CurrentOption == Options.AsLeft && asFound?.TestLoad?.Actual != null)
                return new TestLoad { Load = asFound.TestLoad.Actual, IsLocked = true };
            var device = certificate.Device;
            var reference = device.EccentricitySettings?.ReferenceWeight?.Actual;
            var load = reference ?? device.GetMaxCapacity() / 3;
            return new TestLoad { Load = load.RoundToNearest(device.GetReadability(load)), Min = 0, Max = device.GetMaxCapacity() };
        }

        /// <summary>
        /// The repeatability loads: those the method gives, else the device's reference weight,
        /// else half the capacity (rounded to the readability).
        /// </summary>
        public static IList<TestLoad> Repeatability(IAccCertificate certificate)
        {
            if (certificate.CurrentOption == Options.AsLeft && certificate.Repeatability.Tests.Any(x => x.TestLoad?.Actual != null))
                return certificate.Repeatability.Tests.OrderBy(x => x.Order)
                    .Select(x => new TestLoad { Load = x.TestLoad.Actual, IsLocked = true }).ToList();
            var device = certificate.Device;
            var max = device.GetMaxCapacity();
            var methodLoads = certificate.RepeatabilityOptions?.GetAllTestLoads.Where(x => x.Value?.Actual != null).Select(x => x.Value.Actual.Value).ToList();
            if (methodLoads != null && methodLoads.Any())
                return methodLoads.Select(x => new TestLoad { Load = x, Min = 0, Max = max }).ToList();
            var load = device.RepeatabilitySettings?.ReferenceWeight?.Actual ?? max / 2;
            return new List<TestLoad> { new TestLoad { Load = load.RoundToNearest(device.GetReadability(load)), Min = 0, Max = max } };
        }

        /// <summary> The readings a repeatability test takes: the device's setting, else ten. </summary>
        public static int RepeatabilityReadings(IAccCertificate certificate) =>
            certificate.Device.RepeatabilitySettings?.Points > 0 ? certificate.Device.RepeatabilitySettings.Points : DefaultNumberOfRepeatabilityReadings;
    }
}
