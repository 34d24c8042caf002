using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Device.Queries.Handlers
{
    /// <summary>
    /// The shared test load factory's query: the stored device's unit of mass.
    /// </summary>
    public class GetWeighingDeviceUnitOfMeasureQueryHandler : IRequestHandler<GetWeighingDeviceUnitOfMeasureQuery, Result<MassUnitOfMeasure, IValidationState>>
    {
        private readonly IAwiccDeviceRepository _awiccDeviceRepository;
        private readonly IUoWManager _uoWManager;

        public GetWeighingDeviceUnitOfMeasureQueryHandler(IAwiccDeviceRepository awiccDeviceRepository, IUoWManager uoWManager)
        {
            _awiccDeviceRepository = awiccDeviceRepository;
            _uoWManager = uoWManager;
        }

        public async Task<Result<MassUnitOfMeasure, IValidationState>> Handle(GetWeighingDeviceUnitOfMeasureQuery request, CancellationToken cancellationToken)
        {
            using (_uoWManager.CreateUnitOfWork())
            {
                var device = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
                return device.UnitsOfMeasure.Mass;
            }
        }
    }
}
