using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BTR.Application.WeightSets.Queries.Handlers
{
    /// <summary>
    /// Returns the weight sets selected for the device's test and its CMV choice, locked once the test is finished.
    /// </summary>
    public class GetDeviceSelectedWeightSetsQueryHandler : IRequestHandler<GetDeviceSelectedWeightSetsQuery, Result<SelectedWeightSetsResponse, IValidationState>>
    {
        private readonly IDeviceTestsRepository _deviceTestsRepository;
        private readonly ITypeMapper _mapper;

        public GetDeviceSelectedWeightSetsQueryHandler(IDeviceTestsRepository deviceTestsRepository, ITypeMapper mapper)
        {
            _deviceTestsRepository = deviceTestsRepository ?? throw new ArgumentNullException(nameof(deviceTestsRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public async Task<Result<SelectedWeightSetsResponse, IValidationState>> Handle(GetDeviceSelectedWeightSetsQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            return (await _deviceTestsRepository.GetDeviceTest(request.DeviceId, cancellationToken).ConfigureAwait(false))
                .Map(deviceTest => new SelectedWeightSetsResponse
                {
                    WeightSets = Lockable.Create<IReadOnlyCollection<WeightSetDto>>(deviceTest.WeightSets.WeightSets.Select(ws =>
                    {
                        var dto = _mapper.Map<WeightSetEntity, WeightSetDto>(ws.WeightSet);
                        dto.InUse = ws.Used;
                        return dto;
                    }).ToArray(), deviceTest.IsFinished),
                    UseCmv = Lockable.Create(deviceTest.WeightSets.UseCmv, deviceTest.IsFinished)
                });
        }
    }
}
