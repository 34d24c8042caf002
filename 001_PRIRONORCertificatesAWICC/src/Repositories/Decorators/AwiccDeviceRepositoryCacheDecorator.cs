/*
 * Wraps another IAwiccDeviceRepository and keeps the first non-null AwDevice it returns, so later
 * calls get that same instance without reaching the wrapped repository.
 */
using PRIRONOR.Certificates.AWICC.Domain;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;
using System;
using System.Threading.Tasks;
using System.Threading;

namespace PRIRONOR.Certificates.AWICC.Repositories.Decorators
{
    public class AwiccDeviceRepositoryCacheDecorator : IAwiccDeviceRepository
    {
        private readonly IAwiccDeviceRepository _decoratedRepository;

        public AwiccDeviceRepositoryCacheDecorator(IAwiccDeviceRepository decoratedRepository)
        {
            _decoratedRepository = decoratedRepository ?? throw new ArgumentNullException("decoratedRepository");
        }

        private AwDevice _cachedModel;

        public async Task<AwDevice> GetAwDevice(CancellationToken cancellationToken)
        {
            // A null result is not stored, so the next call asks again; until a value is stored,
            // every call reaches the wrapped repository.
            return _cachedModel ?? (_cachedModel = await _decoratedRepository.GetAwDevice(cancellationToken).ConfigureAwait(true));
        }
    }
}
