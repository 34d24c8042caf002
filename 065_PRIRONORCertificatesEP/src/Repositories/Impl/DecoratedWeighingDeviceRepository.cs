/*
 * Wraps another IWeighingDeviceRepository and keeps the first device model it returns, so later
 * calls skip the inner repository.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Infrastructure.Exceptions;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.EP.Repositories.Impl
{
    public class DecoratedWeighingDeviceRepository : IWeighingDeviceRepository
    {
        private readonly IWeighingDeviceRepository _deviceRepository;

        private WeighingDeviceModel _cache = null;

        public DecoratedWeighingDeviceRepository(IWeighingDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        public async Task<WeighingDeviceModel> GetDeviceModel(CancellationToken cancellationToken)
        {
            // A null result from the inner repository is not kept, so the next call asks again.
            // Two overlapping first calls can both reach the inner repository, and the later
            // assignment wins.
            return _cache ?? (_cache = await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false));
        }
    }
}
