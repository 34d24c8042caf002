/*
 * Handles the command that applies new test conditions to the current device's test. It gets the
 * device id from the provider, loads that device's test from the repository and asks the test to
 * accept the conditions. If that works, it dispatches an event describing the resulting
 * conditions. Each step returns a Result, so a failure at any stage stops the chain and its
 * validation state goes back to the caller with no event sent.
 */
using MediatR;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Events;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Commands.Handlers
{
    /// <summary>
    /// Класс представляет собой обработчик для команды 
    /// <see cref="SetDeviceTestConditionsCommand"/>
    /// </summary>
    public class SetDeviceTestConditionsCommandHandler :
        IRequestHandler<SetDeviceTestConditionsCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Конструктор с параметрами
        /// </summary>
        /// <param name="testsRepository"> Тесты устройства </param>
        /// <param name="deviceIdProvider"> Поставщик идентификатора устройства</param>
        /// <param name="eventDispatcher"> Диспетчер событий </param>
        public SetDeviceTestConditionsCommandHandler(
            IDeviceTestsRepository testsRepository,
            IDeviceIdProvider deviceIdProvider,
            IApplicationEventDispatcher eventDispatcher)
        {
            // All three dependencies are required, so a missing one fails when the handler is
            // built instead of later inside Handle.
            _testsRepository = testsRepository ??
                               throw new ArgumentNullException(nameof(testsRepository));
            _deviceIdProvider = deviceIdProvider ??
                throw new ArgumentNullException(nameof(deviceIdProvider));
            _eventDispatcher = eventDispatcher ??
                               throw new ArgumentNullException(nameof(eventDispatcher));
        }

        /// <inheritdoc />
        public async Task<Result<Unit, IValidationState>> Handle(SetDeviceTestConditionsCommand request, 
            CancellationToken cancellationToken)
        {
            // A null request is a caller error and throws, while domain problems come back as a
            // failed Result rather than as an exception.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Bind runs the next step only on success. The device id feeds the repository lookup,
            // then SetTestConditions checks and applies the conditions. Map discards its success
            // value so that the loaded test object flows on to the final step.
            return await _deviceIdProvider
                .CurrentDeviceId()
                .Bind(async deviceId =>
                    await _testsRepository.GetDeviceTest(
                        deviceId,
                        cancellationToken).ConfigureAwait(false))
                .Bind(test => 
                    test.SetTestConditions(request.TestConditions)
                    .Map(_ => test))
                .Map(async test =>
                {
                    // The event values are read back from the test after the update, so they show
                    // what the test actually holds rather than the raw request values.
                    await _eventDispatcher.DispatchAsync(new DeviceTestConditionsSetEvent
                    {
                        DeviceId = test.Device.Id,
                        AdjustmentsMade = test.TestConditions.AdjustmentsMade,
                        MalfunctioningDevice = test.TestConditions.MalfunctioningDevice,
                        SkipAsFound = test.TestConditions.SkipAsFound,
                        SkipAsLeft = test.TestConditions.SkipAsLeft,
                        UsePercentError = test.TestConditions.UsePercentError
                    }, cancellationToken).ConfigureAwait(false);
                    // Unit signals success with no payload, which matches the handler's declared
                    // result type.
                    return Unit.Value;
                }).ConfigureAwait(false);
        }

        /// <summary>
        /// Репозиторий тестов
        /// </summary>
        private readonly IDeviceTestsRepository _testsRepository;

        /// <summary>
        /// Поставщик идентификатора устройства
        /// </summary>
        private readonly IDeviceIdProvider _deviceIdProvider;

        /// <summary>
        /// Диспетчер событий
        /// </summary>
        private readonly IApplicationEventDispatcher _eventDispatcher;
    }
}
