/*
 * Marks a stored static repeatability test as sent to AWI and saves it. Handle reads the
 * certificate to find its current stage, builds the test ID from that stage and the request's
 * lane, conveyor and range numbers, loads the test, calls SendTestToAWI and stores the test; a
 * failed step ends the chain and its error is returned.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SendTestToAWI;

public class SendStaticRepeatabilityTestToAWICommandHandler : IRequestHandler<SendStaticRepeatabilityTestToAWICommand, Result<Unit, IValidationState>>
{
    private readonly IStaticRepeatabilityRepository _staticRepeatabilityRepository;
    private readonly ICertificateRepository _certificatesInitializationRepository;

    public SendStaticRepeatabilityTestToAWICommandHandler(
        IStaticRepeatabilityRepository staticRepeatabilityRepository,
        ICertificateRepository certificatesInitializationRepository)
    {
        _staticRepeatabilityRepository = staticRepeatabilityRepository ?? throw new ArgumentNullException(nameof(staticRepeatabilityRepository));
        _certificatesInitializationRepository = certificatesInitializationRepository ?? throw new ArgumentNullException(nameof(certificatesInitializationRepository));
    }

    /// <summary>
    /// Not async: the Result task chain is returned as it is, without being awaited here.
    /// </summary>
    public Task<Result<Unit, IValidationState>> Handle(SendStaticRepeatabilityTestToAWICommand request, CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        return _certificatesInitializationRepository
            .GetAsync(cancellationToken)
            .Bind(
                cert =>
                {
                    // The stored certificate's current stage is part of the ID, so the same lane,
                    // conveyor and range select a different test in each stage.
                    return StaticRepeatabilityTestId.Create(cert.Stages.Current, request.LaneNumber, request.ConveyorNumber, request.RangeNo);
                })
            .Bind(
                (testId) =>
                {
                    return _staticRepeatabilityRepository
                        .GetAsync(testId, cancellationToken);

                })
            .EnsureNotNull(ValidationStateBuilder.Zero().Error)
            .Check(
                test =>
                {
                    return test.SendTestToAWI(true);
                })
            .Check(
                test =>
                {
                    // This runs only after SendTestToAWI succeeded; AsUnit then drops the test, so
                    // the caller gets success or the validation state.
                    return _staticRepeatabilityRepository
                        .AddOrUpdateElementAsync(test, cancellationToken, true);
                })
            .AsUnit();
    }
}
