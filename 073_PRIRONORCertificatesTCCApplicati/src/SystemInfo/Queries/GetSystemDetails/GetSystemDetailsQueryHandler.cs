/*
 * Answers the system-details query by loading every system device from the device repository and
 * splitting them into burette drive IDs and DSens IDs. The repository result flows through Map, so
 * the split runs only on success and a failed IValidationState reaches the caller unchanged. The
 * handler holds just the injected repository, and nothing is cached between calls.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Extensions;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemDetails
{
    /// <inheritdoc />
    public class GetSystemDetailsQueryHandler
        : IRequestHandler<GetSystemDetailsQuery, Result<SystemDevicesDetailsResponse, IValidationState>>
    {
        private readonly ISystemDevicesRepository _devicesRepository;

        /// <summary>
        /// <see cref="GetSystemDetailsQueryHandler"/>
        /// </summary>
        /// <param name="devicesRepository">Repo for DB connection</param>
        /// <exception cref="ArgumentNullException">If the <paramref name="devicesRepository"/> not provided.</exception>
        public GetSystemDetailsQueryHandler(ISystemDevicesRepository devicesRepository)
        {
            // A null repository throws ArgumentNullException here, so Handle never works with a
            // missing repository.
            _devicesRepository = devicesRepository ?? throw new ArgumentNullException(nameof(devicesRepository));
        }

        /// <inheritdoc />
        public async Task<Result<SystemDevicesDetailsResponse, IValidationState>> Handle(GetSystemDetailsQuery request, CancellationToken cancellationToken)
        {
            _ = request.ThrowIfNull(nameof(request));

            var result = await _devicesRepository.GetAllAsync(cancellationToken)
                .Map((devices) =>
                {
                    // Both ID lists come from the same device collection, through the
                    // GetBuretteDriveIds and GetDSensIds extension methods.
                    return new SystemDevicesDetailsResponse(
                        BuretteDrives: devices.GetBuretteDriveIds(),
                        DSenses: devices.GetDSensIds()
                    );
                })
                .ConfigureAwait(false);

            return result;
        }
    }
}
