/*
 * Gives the allowed range for a repeatability test load on the current weighing device. The device
 * model is read once. The upper bound is the device's maximum capacity, and the lower bound is a
 * fixed one kilogram expressed in the device's weighing unit. Nothing in the request is used
 * beyond the null check.
 */
using System;

using System.Threading;
using System.Threading.Tasks;

using MediatR;
using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.Common.Utils;

using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Domain.General;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using PRIRONOR.TD.Contracts.Devices.Enums;

using PRIRONOR.Certificates.EP.Repositories;


namespace PRIRONOR.Certificates.EP.Application.Repeatability.Queries.Handlers
{
    public class GetRepeatabilityTestLoadRangeQueryHandler : IRequestHandler<GetTestLoadRangeQuery, Result<TestLoadRangeDto, IValidationState>>
    {
        private readonly IWeightUnitConversion _weightUnitConversion;
        private readonly IWeighingDeviceRepository _deviceRepository;

        public GetRepeatabilityTestLoadRangeQueryHandler(IWeightUnitConversion weightUnitConversion, IWeighingDeviceRepository deviceRepository)
        {
            _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        public async Task<Result<TestLoadRangeDto, IValidationState>> Handle(GetTestLoadRangeQuery request, CancellationToken cancellationToken)
        {
            if (request is null) throw new ArgumentNullException(nameof(request));

            var deviceModel = await this._deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false);

            var max = deviceModel.GetDeviceMaxCapacity();
            // The conversion keeps the floor at one kilogram whatever unit the device weighs in;
            // passing the literal 1 straight through would read it in the device's unit.
            var min = _weightUnitConversion.Convert(1,MassUnitOfMeasure.Kilogram,deviceModel.WeighingUnitOfMeasure);

            // The maximum capacity is converted explicitly to fit the decimal Maximum of the DTO.
            return new TestLoadRangeDto()
            {
                Minimum = min,
                Maximum = (Decimal)max
            };
        }
    }
}
