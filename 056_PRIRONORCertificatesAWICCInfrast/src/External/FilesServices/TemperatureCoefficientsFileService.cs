/*
 * Serves temperature coefficient multipliers from an XML lookup file under the application root.
 * The file is read lazily on the first request, and every later call reuses the same loaded
 * coefficients. Each lookup for a resolution is delegated to the static selection method on the
 * coefficients type.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.FilesServices
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using NorreRo.Core.LookupFiles;
    using NorreRo.Core.Models;
    using Application.Context.CertificatesInitialization.Services;
    using PRIRONOR.Certificates.Common.Utils;

    internal sealed class TemperatureCoefficientsFileService : FileValuesServiceBase, ITemperatureCoefficientsService
    {
        public TemperatureCoefficientsFileService(IDsmUtilitiesWrapper dsmUtilities)
        {
            if (dsmUtilities == null) throw new ArgumentNullException(nameof(dsmUtilities));
            // The path is built inside the lambda, so nothing is read until the first call to
            // GetMultiplier; the Lazy then keeps that one task for all callers.
            TemperatureCoefficientsData = new Lazy<Task<TemperatureCoefficients>>(
                () => LoadFromXmlFile<TemperatureCoefficients>(Path.Combine(dsmUtilities.ApplicationRootPath, _xmlFilePath)));
        }

        private Lazy<Task<TemperatureCoefficients>> TemperatureCoefficientsData { get; }
        /// <summary>
        /// Resolved relative to ApplicationRootPath when the lazy load runs.
        /// </summary>
        private readonly string _xmlFilePath = Path.Combine("LookupFiles", "TemperatureCoefficient.xml");

        public async Task<TemperatureCoefficient> GetMultiplier(double resolution)
        {
            // Awaiting the shared task lets concurrent callers wait on a single file read.
            var temperatureCoefficient = await TemperatureCoefficientsData.Value.ConfigureAwait(false);

            return TemperatureCoefficients.GetMultiplier(resolution, temperatureCoefficient.Items);
        }
    }
}
