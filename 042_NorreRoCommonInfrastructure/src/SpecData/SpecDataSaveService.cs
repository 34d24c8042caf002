/*
 * Runs every injected spec data updater, then saves the current spec data once, but only if all
 * updaters succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.SpecData;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Infrastructure.SpecData
{
    public class SpecDataSaveService : ISpecDataSaveService
    {
        private readonly ISpecDataService _specDataService;
        /// <summary>
        /// UpdateAndSaveAll starts all of these at once, so none of them may rely on another having
        /// run first.
        /// </summary>
        private readonly IEnumerable<ISpecDataUpdater> _specDataUpdaters;
        private readonly Castle.Core.Logging.ILogger _logger;

        public SpecDataSaveService(IEnumerable<ISpecDataUpdater> specDataUpdaters, Castle.Core.Logging.ILogger logger, ISpecDataService specDataService)
        {
            _specDataUpdaters = specDataUpdaters.ThrowIfNull(nameof(specDataUpdaters));
            _logger = logger.ThrowIfNull(nameof(logger));
            _specDataService = specDataService.ThrowIfNull(nameof(specDataService));
        }

        public async Task UpdateAndSaveAll(CancellationToken cancellationToken)
        {
            // Task.WhenAll waits for every updater to finish before anything is combined; an
            // updater that throws instead of returning a failed result makes this await throw, so
            // nothing is saved or logged here.
            var results = await Task.WhenAll(_specDataUpdaters.Select(specDataUpdater => specDataUpdater.Update(cancellationToken))).ConfigureAwait(false);
            // Aggregate combines the results; Tap runs the save only on success, so one failed
            // updater prevents the save and its errors are logged.
            await results.Aggregate()
                .Tap(units => _specDataService.SaveSpecificationData(cancellationToken))
                .TapError(error => _logger.LogState(error))
                .ConfigureAwait(false);
        }
    }
}
