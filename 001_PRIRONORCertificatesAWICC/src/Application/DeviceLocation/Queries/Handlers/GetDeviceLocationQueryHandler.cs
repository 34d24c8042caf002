/*
 * Handles the shared GetDeviceLocationQuery for this device type inside a unit of work, returning
 * a Result built by ValidationStateBuilder.Pure.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Queries;

namespace PRIRONOR.Certificates.AWICC.Application.DeviceLocation.Queries.Handlers
{
    public class GetDeviceLocationQueryHandler: IRequestHandler<GetDeviceLocationQuery, Result<DeviceLocationResponse, IValidationState>>
    {
        private readonly IUoWManager                  _uowManager;
        private readonly IAwiccDeviceRepository _awiccDeviceRepository;

        /// <summary>
        /// Only the unit-of-work manager is null-checked at construction; the repository is stored
        /// as given.
        /// </summary>
        public GetDeviceLocationQueryHandler(IUoWManager uowManager, IAwiccDeviceRepository awiccDeviceRepository)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _awiccDeviceRepository = awiccDeviceRepository;
        }

        public async Task<Result<DeviceLocationResponse, IValidationState>> Handle(GetDeviceLocationQuery request, CancellationToken cancellationToken)
        {
            using (_uowManager.CreateUnitOfWork())
            {
                var aggregate = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
                // ValidationStateBuilder.Pure wraps a new DeviceLocationResponse in the Result
                // type whose error side is IValidationState, which matches the handler's declared
                // return type.
                return ValidationStateBuilder.Pure(new DeviceLocationResponse());
            }
        }
    }
}
