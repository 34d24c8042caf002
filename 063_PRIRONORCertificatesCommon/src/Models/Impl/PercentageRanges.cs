using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Common.Models.Impl
{
    /// <summary>
    /// Test points of the uncertainty table for a device, read from the PercentageRanges.xml data
    /// file shipped in this assembly (the file says where its numbers come from). The entry whose
    /// Factor is the largest not above the decimal digits of the device's scale intervals
    /// (floor of log10 of Max / d at Max) applies.
    /// </summary>
    public class PercentageRanges : IPercentageRanges
    {
        private static readonly Lazy<List<PercentageRange>> Ranges = new Lazy<List<PercentageRange>>(Load);

        public IEnumerable<double> GetPercentageValues(ICertificateWeighingDevice device)
        {
            var maxCapacity = device.GetMaxCapacity();
            var intervals = maxCapacity / device.GetReadability(maxCapacity);
            var factor = intervals >= 1 ? (int)Math.Floor(Math.Log10(intervals)) : 0;

            var range = Ranges.Value.Where(x => x.Factor <= factor).OrderByDescending(x => x.Factor).First();
            return range.PercentageValues.Select(x => (double)x).ToList();
        }

        private static List<PercentageRange> Load()
        {
            var serializer = new XmlSerializer(typeof(List<PercentageRange>), new XmlRootAttribute("PercentageRanges"));
            using (var stream = typeof(PercentageRanges).Assembly.GetManifestResourceStream("PercentageRanges.xml"))
            {
                return (List<PercentageRange>)serializer.Deserialize(stream);
            }
        }
    }
}
