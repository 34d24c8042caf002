using System;
using System.Linq;
using Castle.Facilities.TypedFactory;
using Castle.Windsor;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using Xunit;

namespace Shared.Tests
{
    public class SharedRulesTests
    {
        [Fact]
        public void Ids_and_units_outside_their_range_are_refused()
        {
            Assert.True(WeighingRangeId.Create(0).IsFailure);
            Assert.Equal(2, WeighingRangeId.Create(2).Value.RangeNo);

            var testId = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            Assert.True(TestPointId.Create(testId, 0).IsFailure);
            Assert.True(WeightId.Create("WS1", 0m, 1).IsFailure);
            Assert.True(WeightId.Create("", 1m, 1).IsFailure);

            var converter = TemperatureUnitsOfMeasureConverter.Instance;
            Assert.Equal(TemperatureUnitsOfMeasure.Fahrenheit, converter.ConvertToEnum("°F"));
            Assert.False(converter.TryConvertToEnum("°X", out _));
        }

        [Fact]
        public void Weight_selection_matches_a_load_only_when_the_weights_add_up()
        {
            var set = new WeightSetDto
            {
                Type = WeightSetType.OIML,
                WeightSystem = WeightSystem.Metric,
                WeightSetNumber = "WS1",
                IsPrimary = true,
                Items = new[] { 500m, 200m, 100m, 100m }
                    .Select((g, i) => new WeightSetItemDto { WeightId = WeightId.Create("WS1", g, i + 1).Value, NominalInGrams = g })
                    .ToArray(),
            };
            using var container = CreateContainer();
            var selection = container.Resolve<IWeightSelectionService>();

            var (weights, matched) = selection.SelectWeights(new[] { set }, 800m, false);
            Assert.True(matched);
            Assert.Equal(800m, weights.Sum(w => w.Nominal));

            Assert.False(selection.SelectWeights(new[] { set }, 850m, false).Item2);
        }

        [Fact]
        public void Installers_resolve_shared_services_with_their_dependencies()
        {
            using var container = CreateContainer();

            Assert.IsType<PRIRONOR.Certificates.Shared.Infrastructure.WeightSets.Impl.WeightSelectionService>(container.Resolve<IWeightSelectionService>());
            Assert.NotNull(container.Resolve<PRIRONOR.Certificates.Shared.Repositories.ICertificateIdStorage>());
        }

        private static WindsorContainer CreateContainer()
        {
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Install(new SharedInstaller(), new WeightSetsInstaller(), new EquipmentInstaller());
            return container;
        }
    }
}
