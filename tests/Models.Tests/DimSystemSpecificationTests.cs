using System.Collections.Generic;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Specification;
using Xunit;

namespace Models.Tests
{
    /// <summary>
    /// Dimensioning: the system's answers stored in the specification come back unchanged when
    /// the specification is applied to the system again.
    /// </summary>
    public class DimSystemSpecificationTests
    {
        [Fact]
        public void StoredSystemAnswersAreReadBack()
        {
            var system = new DimensioningSystem
            {
                SystemName = "Line 1",
                HostOnline = GenericTranslatableItem<YesNoNaOption>.Create(YesNoNaOption.No),
                PackageSplitting = GenericTranslatableItem<PackageSplittingOption>.Create(PackageSplittingOption.Singulated),
                AdditionalDimensioningHeads = new List<DimensioningHead>(),
                AdditionalDevices = new List<AdditionalDevice>(),
            };
            system.EnvironmentCondition.Add(GenericTranslatableItem<ConditionOption>.Create(default(ConditionOption)));

            var specification = new DimensioningSpecificationData
            {
                SystemSpecification = SystemSpecificationData.CreateSystemSpecificationData(system)
            };
            var reloaded = new DimensioningSystem
            {
                AdditionalDimensioningHeads = new List<DimensioningHead>(),
                AdditionalDevices = new List<AdditionalDevice>(),
            };
            reloaded.ApplySpecification(specification, null);

            Assert.Equal("Line 1", reloaded.SystemName);
            Assert.Equal(YesNoNaOption.No, reloaded.HostOnline.Value);
            Assert.Equal(PackageSplittingOption.Singulated, reloaded.PackageSplitting.Value);
            Assert.Null(reloaded.SortingOutput);
            Assert.Single(reloaded.EnvironmentCondition);
        }
    }
}
