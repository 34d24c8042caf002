/*
 * Handles the command that changes how many points a device test uses. It passes the device id,
 * the requested count and the cancellation token straight to the repository and returns its Result
 * unchanged, so any validation failure comes from that repository call.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Commands.Handlers
{
    /// <summary>
    /// Класс представляет собой обработчик для команды 
    /// <see cref="SetNumberOfPointsCommand"/>
    /// </summary>
    public class SetNumberOfPointsCommandHandler : 
        IRequestHandler<SetNumberOfPointsCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Конструктор с параметрами
        /// </summary>
        /// <param name="testsRepository"> Тесты устройства </param>
        public SetNumberOfPointsCommandHandler(
            IDeviceTestsRepository testsRepository)
        {
            // The repository is the handler's only dependency and must be supplied.
            _testsRepository = testsRepository ?? 
                               throw new ArgumentNullException(nameof(testsRepository));
        }

        /// <inheritdoc />
        public async Task<Result<Unit, IValidationState>> Handle(SetNumberOfPointsCommand request, 
            CancellationToken cancellationToken)
        {
            // A null request throws, while failures about the values themselves arrive as a failed
            // Result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The device id is taken from the command itself rather than from a current-device
            // provider.
            return await _testsRepository.UpdateDeviceTestPointCountFromSpecData(request.DeviceId,
                request.NumberOfPoints, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Репозиторий тестов
        /// </summary>
        private readonly IDeviceTestsRepository _testsRepository;
    }
}
