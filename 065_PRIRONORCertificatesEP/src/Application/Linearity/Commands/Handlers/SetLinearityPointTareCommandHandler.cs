/*
 * Sets or clears the tare of one linearity or sensitivity test point, after checking that load
 * plus tare stays within the weighing device's maximum capacity. The stage's tests model and the
 * device model are both loaded before any matching. The linearity test is tried first by test id,
 * then the sensitivity test by test id and its single point's id, and no match throws. Unlike the
 * other handlers it returns no Result, so a capacity breach surfaces only as a
 * DomainValidationException.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Domain.Linearity;
using PRIRONOR.Certificates.EP.Domain.Sensitivity;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Commands.Handlers
{
    public class SetLinearityPointTareCommandHandler:
        AsyncRequestHandler<SetLinearityPointTareCommand>
    {
        private readonly ITestsRepository _testsRepository;

        private readonly IWeighingDeviceRepository _deviceRepository;

        public SetLinearityPointTareCommandHandler(ITestsRepository testsRepository, IWeighingDeviceRepository deviceRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        protected override async Task Handle(SetLinearityPointTareCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var tests = await _testsRepository
                .GetTestsModel(request.PointId.TestId.Stage, cancellationToken)
                .ConfigureAwait(false);

            var device = await _deviceRepository
                .GetDeviceModel(cancellationToken)
                .ConfigureAwait(false);

            if (tests.Linearity != null && tests.Linearity.TestId == request.PointId.TestId)
            {
                ValidateCapacity(tests.Linearity.Points[request.PointId], request.Tare, device.GetDeviceMaxCapacity());
                // A tare of zero is stored as null, which clears the tare instead of keeping a
                // zero value. The capacity check above runs first, so a tare over capacity never
                // reaches the point.
                tests.Linearity.Points[request.PointId].UpdateTare(request.Tare != 0 ? Numeric.Create(request.Tare) : null);
            }
            else
            if (tests.Sensitivity != null && tests.Sensitivity.TestId == request.PointId.TestId && tests.Sensitivity.Point.PointId == request.PointId)
            {
                ValidateCapacity(tests.Sensitivity.Point, request.Tare, device.GetDeviceMaxCapacity());
                tests.Sensitivity.Point.UpdateTare(request.Tare != 0 ? Numeric.Create(request.Tare) : null);
            }
            else
            {
                throw new DomainModelException($"Couldn't find test point with Id {request.PointId}");
            }
        }

        /// <summary>
        /// The point's load with the tare may not exceed the device capacity, as its load and its setup require.
        /// </summary>
        private static void ValidateCapacity(LinearityTestPointModel point, decimal tare, Numeric capacity)
        {
            // Example: a test load of 100 with a tare of 15 against a capacity of 110 gives 115 >
            // 110, which throws. A tare of 10 gives exactly 110, which passes because equality is
            // allowed.
            if ((decimal)point.TestLoad.TestLoadValue + tare > (decimal)capacity)
                throw new DomainValidationException($"Test point {point.PointId} of {point.TestLoad.TestLoadValue} value with tare {tare} is above allowable values");
        }
    }
}
