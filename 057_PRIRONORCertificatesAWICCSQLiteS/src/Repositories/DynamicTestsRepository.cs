/*
 * Supplies dynamic-test lookups for the SQLite storage, but both queries return already-completed
 * tasks holding empty sequences without reading the context or using the numeric value service
 * factory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Repositories
{
    public class DynamicTestsRepository : IDynamicTestsRepository
    {
        private readonly Api.IAWICCContextResolver _ctxResolver;
        private readonly Converters.INumericValueServiceFactory _numericValueServiceFactory;

        public DynamicTestsRepository(Api.IAWICCContextResolver ctxResolver, Converters.INumericValueServiceFactory numericValueServiceFactory)
        {
            _ctxResolver = ctxResolver;
            _numericValueServiceFactory = numericValueServiceFactory;
        }

        public Task<IEnumerable<(DynamicTestId testId, bool useOnBothConveyors)>> GetEccTestsIdAndStatus(CancellationToken cancellationToken)
        {
            // No ECC test IDs or conveyor flags are produced, so callers always get an empty
            // sequence, and the cancellation token is not checked.
            return Task.FromResult(Enumerable.Empty<(DynamicTestId testId, bool useOnBothConveyors)>());
        }

        public Task<IEnumerable<DynamicTestId>> GetRepTestsIds(CancellationToken cancellationToken)
        {
            // Same as above: an empty REP test ID sequence, returned synchronously.
            return Task.FromResult(Enumerable.Empty<DynamicTestId>());
        }
    }
}
