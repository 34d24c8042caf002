/*
 * Changes how many points a stage's linearity test has. The handler loads the tests model for the
 * stage named in the command's test id and checks that the id belongs to that model's linearity
 * test. It rebuilds the points only when the requested count differs from the current one.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Commands.Handlers
{
    public class SetNoLinearityTestsCommandHandler:IRequestHandler<SetLinearityTestPointQuantityCommand, Result<Unit, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public SetNoLinearityTestsCommandHandler(ITestsRepository testsRepository)
        {
            this._testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetLinearityTestPointQuantityCommand request, CancellationToken cancellationToken)
        {
            _=request?? throw  new ArgumentNullException(nameof(request));
            var model = await _testsRepository.GetTestsModel(request.PointQuantity.TestId.Stage, cancellationToken).ConfigureAwait(false);
            // A test id that does not match the stage's linearity test raises DomainModelException
            // instead of returning a validation state.
            if(request.PointQuantity.TestId!=model.Linearity.TestId)throw new DomainModelException($"Incorrect linearity test id {request.PointQuantity.TestId}");
            // When the counts already match (for example, 5 points requested and 5 present), the
            // handler returns success and leaves the existing points untouched.
            if(model.Linearity.Points.Count==request.PointQuantity.NumberOfPoints)
                return ValidationStateBuilder.Pure();
            await model.Linearity.RecreatePoints((int)request.PointQuantity.NumberOfPoints,cancellationToken).ConfigureAwait(false);
            return ValidationStateBuilder.Pure();
        }
    }
}
