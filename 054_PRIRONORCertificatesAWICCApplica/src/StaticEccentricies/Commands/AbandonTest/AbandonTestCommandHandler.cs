/*
 * Abandons a static eccentricity test by building its identifier from the stage, lane and conveyor
 * numbers in the request and asking the repository to remove it. The steps are chained so each
 * runs only if the previous one succeeded, and the result is either an empty success or the
 * validation state of the step that failed.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.AbandonTest
{
    public class AbandonTestCommandHandler : IRequestHandler<AbandonTestCommand, Result<Unit, IValidationState>>
    {
        private readonly IStaticEccentricityRepository _repository;

        public AbandonTestCommandHandler(IStaticEccentricityRepository repository)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(AbandonTestCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of becoming a validation failure. The Bind lambda
            // ignores its parameter and reads the identifier parts straight from the request.
            return await ValidationStateBuilder.AsUnit(
                ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(cert => StaticTestId.Create(request.CertificateTestId.Stage, request.CertificateTestId.LaneNumber, request.CertificateTestId.ConveyorNumber))
                .Check(testId => _repository.RemoveAsync(testId, cancellationToken)))
                .ConfigureAwait(false);
        }
    }
}
