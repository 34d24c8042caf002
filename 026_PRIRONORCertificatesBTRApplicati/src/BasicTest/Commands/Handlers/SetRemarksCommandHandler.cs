/*
 * Handles the command that stores remarks on a device test. It loads the test named by the
 * remarks' device id and, if the test is found, lets it check and apply the remarks. It returns
 * either the test's own result or the lookup failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Commands.Handlers
{
    /// <summary>
    /// Класс представляет собой обработчик для команды 
    /// <see cref="SetRemarksCommand"/>
    /// </summary>
    public class SetRemarksCommandHandler : 
        IRequestHandler<SetRemarksCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Конструктор с параметрами
        /// </summary>
        /// <param name="testsRepository"> Репозиторий тестов </param>
        public SetRemarksCommandHandler(
            IDeviceTestsRepository testsRepository)
        {
            // The repository must be supplied, and a null one throws when the handler is built.
            _testsRepository = testsRepository ?? 
                               throw new ArgumentNullException(nameof(testsRepository));
        }

        /// <inheritdoc />
        public async Task<Result<Unit, IValidationState>> Handle(SetRemarksCommand request, 
            CancellationToken cancellationToken)
        {
            // Only a null request throws here, while lookup and validation problems are returned
            // as a failed Result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The awaited lookup is wrapped in parentheses so that Bind applies to the Result and
            // not to the Task. Bind skips SetRemarks when the lookup fails.
            return (await _testsRepository.GetDeviceTest(request.Remarks.DeviceId, 
                    cancellationToken).ConfigureAwait(false)).Bind(test => 
                test.SetRemarks(request.Remarks));
        }

        /// <summary>
        /// Репозиторий тестов
        /// </summary>
        private readonly IDeviceTestsRepository _testsRepository;
    }
}
