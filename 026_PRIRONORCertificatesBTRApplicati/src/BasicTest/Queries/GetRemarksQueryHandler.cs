/*
 * Answers GetRemarksQuery by loading the device test from the repository and turning its remarks
 * into a lockable value. The repository result passes straight through, so a validation failure
 * from the lookup becomes the handler's result unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;

public class GetRemarksQueryHandler : IRequestHandler<GetRemarksQuery, Result<Lockable<string>, IValidationState>>
{
    private readonly IDeviceTestsRepository _deviceTestsRepository;
    public GetRemarksQueryHandler(IDeviceTestsRepository deviceTestsRepository)
    {
        _deviceTestsRepository = deviceTestsRepository
                                 ?? throw new ArgumentNullException(nameof(deviceTestsRepository));
    }

    public async Task<Result<Lockable<string>, IValidationState>> Handle(GetRemarksQuery request,
        CancellationToken cancellationToken)
    {
        // A null request is a programming error and throws, rather than becoming a validation
        // failure.
        if (request is null)
            throw new ArgumentNullException(nameof(request));

        var deviceTestResult = await _deviceTestsRepository.GetDeviceTest(request.DeviceId, cancellationToken)
            .ConfigureAwait(false);

        // Map runs only on success, so the remarks are locked when the test is finished and
        // editable otherwise.
        return deviceTestResult
            .Map(deviceTest =>
                Lockable.Create(deviceTest.Remarks, deviceTest.IsFinished));
    }
}
