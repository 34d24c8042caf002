/*
 * Sets the title of one repeatability test. The handler loads the tests model for the test's
 * stage, finds the test by its id and changes its title in place. No explicit save is made here.
 * It then returns ValidationStateBuilder.Pure() without checking the title.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands.Handlers
{
    public class SetRepeatabilityTestTitleCommandHandler : IRequestHandler<SetRepeatabilityTestTitleCommand, Result<Unit, IValidationState>>
    {
        private readonly ITestsRepository _testsRepository;

        public SetRepeatabilityTestTitleCommandHandler(ITestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetRepeatabilityTestTitleCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            // The stage part of the test id chooses which tests model is loaded, and the full id
            // is then the key into that model's repeatability tests.
            var testsModel = await _testsRepository.GetTestsModel(request.TestTitle.TestId.Stage, cancellationToken).ConfigureAwait(false);

            testsModel.RepeatabilityTests[request.TestTitle.TestId].SetTitle(request.TestTitle.Title);

            // Success is always reported here, since no rule on the title is checked before
            // returning.
            return ValidationStateBuilder.Pure();
        }
    }
}
