/*
 * Loads a load calibration test by the request's article id, applies the domain step that marks it
 * as sent to AWI, and saves the changed test back through the same repository.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SendTestToAWI;

public class SendPackageCalibrationTestToAWICommandHandler : IRequestHandler<SendPackageCalibrationTestToAWICommand, Result<Unit, IValidationState>>
{
    private ITestLoadCalibrationRepository _calibrationRepository;

    public SendPackageCalibrationTestToAWICommandHandler(ITestLoadCalibrationRepository calibrationRepository)
    {
        _calibrationRepository = calibrationRepository ?? throw new ArgumentNullException(nameof(calibrationRepository));
    }


    public Task<Result<Unit, IValidationState>> Handle(SendPackageCalibrationTestToAWICommand request, CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // Each Check short-circuits on a failed result, so the save runs only after SendTestToAWI
        // succeeds. A missing test becomes a validation error rather than an exception, and AsUnit
        // drops the test from a successful result.
        return _calibrationRepository.GetAsync(request.ArticleId, cancellationToken)
            .EnsureNotNull(ValidationStateBuilder.Zero().Error)
            .Check(test => test.SendTestToAWI(true))
            .Check(test => _calibrationRepository.AddOrUpdateElementAsync(test, cancellationToken, true))
            .AsUnit();
    }
}
