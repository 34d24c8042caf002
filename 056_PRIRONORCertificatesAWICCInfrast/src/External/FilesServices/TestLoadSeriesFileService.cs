/*
 * Suggests a test load and its allowed range from a series of nominal loads kept in an XML lookup
 * file. The series is loaded lazily once and cached. Each request converts the target into grams
 * or pounds and picks the nearest series values around it. The chosen values are converted back
 * and clamped to an optional upper limit.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.FilesServices
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicTestLoad.DataModels;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.Shared.Types;

    internal class TestLoadSeriesFileService : FileValuesServiceBase, ITestLoadSeriesService
    {
        public TestLoadSeriesFileService(IDsmUtilitiesWrapper dsmUtilities)
        {
            if (dsmUtilities == null) throw new ArgumentNullException(nameof(dsmUtilities));

            // The lambda reads _xmlFilePath only when the value is first needed, so a path set
            // later in a derived constructor still takes effect.
            TestLoadSeries = new Lazy<Task<TestLoadSeries>>(
                () => LoadFromXmlFile<TestLoadSeries>(Path.Combine(dsmUtilities.ApplicationRootPath, _xmlFilePath)));
        }

        protected TestLoadSeriesFileService(
            IDsmUtilitiesWrapper dsmUtilities,
            string filePath) : this(dsmUtilities)
        {
            // Runs after the chained constructor has built the lazy loader, replacing the default
            // path before any load happens.
            _xmlFilePath = filePath;
        }

        private Lazy<Task<TestLoadSeries>> TestLoadSeries { get; }
        private readonly string _xmlFilePath = Path.Combine("LookupFiles", "TestLoadSeries.xml");

        /// <inheritdoc/>
        public async Task<(decimal DefaultTestLoad, decimal MinValue, decimal MaxValue)> GetSuggestedTestLoadRange(
            decimal targetLoad,
            decimal? limitMax,
            TestLoadSeriesTypes type,
            MassUnitOfMeasure uom)
        {
            var testLoadSeries = await TestLoadSeries.Value.ConfigureAwait(false);
            var series = GetSeriesValues(testLoadSeries, type);
            var uomDisplay = uom.DisplayName;
            // All comparisons below happen in base units, chosen from the unit's display name.
            var targetLoadGrams = ((double)targetLoad).ConvertToGramsOrPounds(uomDisplay);
            // Max throws InvalidOperationException when no series value is at or below the target.
            var minLoadGrams = series.Where(load => load.LessThanOrAlmostEqual(targetLoadGrams)).Max();
            // Min throws InvalidOperationException when no series value is above the target.
            var maxLoadGrams = series.Where(load => load > targetLoadGrams).Min();
            // The upper value is used only when it is strictly nearer and fits under limitMax; for
            // example, series 100 and 200 with target 160 gives 200 (60 > 40), while a target of
            // 150 gives 100.
            var suggestedLoad = targetLoadGrams - minLoadGrams > maxLoadGrams - targetLoadGrams
                                && (!limitMax.HasValue || maxLoadGrams.ConvertFromGramsOrPounds(uomDisplay) <= (double)limitMax)
                ? maxLoadGrams
                : minLoadGrams;

            minLoadGrams = minLoadGrams.ConvertFromGramsOrPounds(uomDisplay);
            maxLoadGrams = maxLoadGrams.ConvertFromGramsOrPounds(uomDisplay);
            suggestedLoad = suggestedLoad.ConvertFromGramsOrPounds(uomDisplay);

            // Only the range maximum is clamped; the suggested load already stays within the limit
            // through the check above.
            if (limitMax.HasValue && maxLoadGrams > (double)limitMax)
                maxLoadGrams = (double)limitMax;

            return (Convert.ToDecimal(suggestedLoad),
                    Convert.ToDecimal(minLoadGrams),
                    Convert.ToDecimal(maxLoadGrams));
        }

        private static System.Collections.Generic.IEnumerable<double> GetSeriesValues(TestLoadSeries series, TestLoadSeriesTypes type)
        {
            // Each type reads one column of every series entry, and any other type throws.
            if (type == TestLoadSeriesTypes.F)
                return series.Serie.Select(c => c.F);
            else if (type == TestLoadSeriesTypes.Eoi)
                return series.Serie.Select(c => c.Eoi);

            throw new InvalidOperationException();
        }
    }
}
