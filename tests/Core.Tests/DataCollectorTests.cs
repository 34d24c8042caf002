using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Common;
using NorreRo.Core.Reporting;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;

namespace Core.Tests
{
    public class DataCollectorTests
    {
        public class Weight
        {
            [CollectData("Unit", "Unit")] public WeightUnit Unit { get; set; }
            [CollectData("Nominal", "Nominal")] public double? Nominal { get; set; }
        }

        public class Certificate
        {
            [CollectData("Number", "Number")] public string Number { get; set; }
            public List<Weight> Weights { get; set; }
        }

        [Fact]
        public void Tagged_properties_are_collected_through_collections_with_enums_by_their_string_value()
        {
            var certificate = new Certificate
            {
                Number = "C-1",
                Weights = new List<Weight> { new Weight { Unit = WeightUnit.KilloGram, Nominal = 0.5 }, new Weight() }
            };

            var items = DataCollector.FindAllElementsWithAttribute<CollectDataAttribute, ReportingItemDefinition>(certificate).ToList();

            Assert.Equal(new[] { "C-1", "kg", "0.5", "ng", null }, items.Select(x => x.Value));
        }
    }
}
