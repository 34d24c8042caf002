/*
 * Maps system devices to component candidates for test progress, copying the device id, its
 * model's component type and its test selection flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;

namespace PRIRONOR.Certificates.TCC.Domain.Extensions
{
    public static class TestProgressMapExtensions
    {
        // ------ SystemInfoDevice ------ //
        /// <summary>
        /// Maps <see cref="SystemDevice"/> to <see cref="ComponentCandidate"/>.
        /// </summary>
        public static ComponentCandidate ToTestCandidate(
            this SystemDevice device)
        {
            if (device == null)
                throw new ArgumentNullException(nameof(device));

            // Each named argument is taken straight from the device; no values are changed or
            // defaulted.
            return new ComponentCandidate(
                ComponentId: device.Id,
                ComponentType: device.SystemModel.ComponentType,
                SkipAsFound: device.TestSelection.SkipAsFound,
                UseStrokeLength40: device.TestSelection.UseStrokeLength40,
                UseStrokeLength65: device.TestSelection.UseStrokeLength65);                
        }

        /// <summary>
        /// Maps list of <see cref="SystemDevice"/> to list of <see cref="ComponentCandidate"/>.
        /// </summary>
        public static IReadOnlyCollection<ComponentCandidate> ToTestCandidates(
            this IEnumerable<SystemDevice> devices)
        {
            // A null sequence throws; the mapping runs eagerly through ToList, so each device is
            // converted once, in input order, and a null element throws ArgumentNullException from
            // ToTestCandidate.
            if (devices == null)
                throw new ArgumentNullException(nameof(devices));

            return devices
                .Select(d => d.ToTestCandidate())
                .ToList();
        }
    }
}
