/*
 * Suggests a test load and its allowed range by snapping a target mass onto the nearest entries of
 * a standard series read from an XML lookup file. The file loads lazily, once per instance.
 * GetSeriesValues picks the F or Eoi column. GetSuggestedTestLoadRange compares values in grams or
 * pounds and converts the results back to the caller's unit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicTestLoad.DataModels;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.FilesServices
{
   [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Class is instantiated via dependency injection")]
    internal class TestLoadSeriesService : FileValuesServiceBase, ITestLoadSeriesService
    {
        private Lazy<Task<TestLoadSeries>> TestLoadSeries { get; }

        private readonly string _xmlFilePath = @"LookupFiles\TestLoadSeries.xml";

        public TestLoadSeriesService(IDsmUtilitiesWrapper dsmUtilities)
        {
            if (dsmUtilities == null) throw new ArgumentNullException(nameof(dsmUtilities));

            // The lambda reads _xmlFilePath when it is first evaluated, not now, so the protected
            // constructor's override below takes effect as long as it runs before the first
            // lookup.
            TestLoadSeries = new Lazy<Task<TestLoadSeries>>(() =>
                LoadFromXmlFile<TestLoadSeries>(Path.Combine(dsmUtilities.ApplicationRootPath, _xmlFilePath)));
        }

        protected TestLoadSeriesService(IDsmUtilitiesWrapper dsmUtilities, string filePath) : this(dsmUtilities)
        {
            // Path.Combine returns an absolute filePath unchanged; a relative one is resolved
            // under the application root.
            _xmlFilePath = filePath;
        }

        public async Task<(decimal DefaultTestLoad, decimal MinValue, decimal MaxValue)> GetSuggestedTestLoadRange(decimal targetLoad, decimal? limitMax, TestLoadSeriesTypes type, MassUnitOfMeasure uom)
        {
            var series = await TestLoadSeries.Value.ConfigureAwait(false);
            var values = GetSeriesValues(series, type);
            var unitOfMeasure = uom.DisplayName;
            var targetLoadGrams = ((double)targetLoad).ConvertToGramsOrPounds(unitOfMeasure);

            // Max and Min throw InvalidOperationException when no series value lies at or below
            // the target, or above it, so targets outside the series range fail.
            var closestLesser = values.Where(load => load.LessThanOrAlmostEqual(targetLoadGrams)).Max();
            var closestGreater = values.Where(load => load > targetLoadGrams).Min();

            // Rounds up only when the greater entry is strictly closer and within limitMax; ties
            // go down. Example with converted values 100, 200, 500 and target 180: the gaps are 80
            // and 20, so 200 is chosen unless limitMax is below 200, in which case 100 is chosen.
            var suggested = targetLoadGrams - closestLesser > closestGreater - targetLoadGrams &&
                            (limitMax == null || closestGreater <= ((double)limitMax).ConvertToGramsOrPounds(unitOfMeasure))
                ? closestGreater
                : closestLesser;

            closestLesser = closestLesser.ConvertFromGramsOrPounds(unitOfMeasure);
            closestGreater = closestGreater.ConvertFromGramsOrPounds(unitOfMeasure);
            suggested = suggested.ConvertFromGramsOrPounds(unitOfMeasure);

            // Clamps the upper bound to limitMax after conversion, e.g. limitMax 150 turns
            // MaxValue 200 into 150; the suggestion already respects the limit.
            if (limitMax != null && closestGreater > (double)limitMax)
                closestGreater = (double)limitMax;

            return (Convert.ToDecimal(suggested), Convert.ToDecimal(closestLesser), Convert.ToDecimal(closestGreater));
        }

        private static IEnumerable<double> GetSeriesValues(TestLoadSeries series, TestLoadSeriesTypes type)
        {
            // Any type other than F or Eoi throws InvalidOperationException.
            return type switch
            {
                _ when type == TestLoadSeriesTypes.F => series.Serie.Select(c => c.F),
                _ when type == TestLoadSeriesTypes.Eoi => series.Serie.Select(c => c.Eoi),
                _ => throw new InvalidOperationException()
            };
        }
    }
}
