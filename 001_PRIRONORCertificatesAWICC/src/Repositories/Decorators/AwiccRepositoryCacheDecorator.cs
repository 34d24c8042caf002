/*
 * Wraps another IAwiccRepository and keeps the first non-null AwiccModel it returns, handing that
 * same instance to every later caller.
 */
using PRIRONOR.Certificates.AWICC.Domain;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Repositories.Decorators
{
    public class AwiccRepositoryCacheDecorator : IAwiccRepository
    {
        private readonly IAwiccRepository _decoratedAwiccRepository;

        public AwiccRepositoryCacheDecorator(IAwiccRepository decoratedAwiccRepository)
        {
            _decoratedAwiccRepository = decoratedAwiccRepository ?? throw new ArgumentNullException("decoratedAwiccRepository");
        }

        private AwiccModel _cachedModel;

        public async Task<AwiccModel> GetAwiccModel(CancellationToken cancellationToken)
        {
            // Once a model is stored, the cancellation token is not consulted; a null result
            // leaves the cache empty, so the next call asks the wrapped repository again.
            return _cachedModel ?? (_cachedModel = await _decoratedAwiccRepository.GetAwiccModel(cancellationToken).ConfigureAwait(true));
        }
    }
}
