/*
 * Looks up temperature coefficient multipliers from an XML lookup file under the application root.
 * Each service instance parses the file once, on first use, and reuses the parsed data for every
 * later call.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using NorreRo.Core.LookupFiles;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.FilesServices
{
    internal sealed class TemperatureCoefficientsService: FileValuesServiceBase, ITemperatureCoefficientsService
    {
        private Lazy<Task<TemperatureCoefficients>> TemperatureCoefficientsData { get; }

        private readonly string _xmlFilePath = @"LookupFiles\TemperatureCoefficient.xml";

        public TemperatureCoefficientsService(IDsmUtilitiesWrapper dsmUtilities)
        {
            if (dsmUtilities == null) throw new ArgumentNullException(nameof(dsmUtilities));

            // The lambda runs only when Value is first read, so construction does no file I/O;
            // Lazy caches the task, including a failed one, so a bad file keeps failing until a
            // new instance is created.
            TemperatureCoefficientsData = new Lazy<Task<TemperatureCoefficients>>(() =>
                LoadFromXmlFile<TemperatureCoefficients>(Path.Combine(dsmUtilities.ApplicationRootPath, _xmlFilePath)));
        }

        public async Task<TemperatureCoefficient> GetMultiplier(double resolution)
        {
            var coefficients = await TemperatureCoefficientsData.Value.ConfigureAwait(false);

            // The loaded items are handed to the static TemperatureCoefficients.GetMultiplier,
            // which picks the entry for this resolution.
            return TemperatureCoefficients.GetMultiplier(resolution, coefficients.Items);
        }
    }
}
