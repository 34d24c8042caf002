/*
 * Handles a MediatR command that sets one indication value on a static test and saves the change.
 * Handle turns the request's stage, lane and conveyor numbers into a test id and loads the test
 * from the repository. It then applies the value through the test using the indication service and
 * writes the test back. Each step runs only if the one before it succeeded, and the first failure
 * becomes the command's validation result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetValue
{
    #region Types

    using AwiccResult = Result<Unit, IValidationState>;

    #endregion

    public class SetSEOITestIndicationValueCommandHandler : IRequestHandler<
        SetSEOITestIndicationValueCommand,
        AwiccResult>
    {
        #region Constructor and Destructor

        public SetSEOITestIndicationValueCommandHandler(
            ISEOITestRepository testRepository,
            IAWIIndicationService indicationService)
        {
            // A missing dependency fails when the handler is built, not later inside Handle.
            _testRepository = testRepository ?? throw new System.ArgumentNullException(nameof(testRepository));
            _indicationService = indicationService ?? throw new System.ArgumentNullException(nameof(indicationService));
        }

        #endregion

        #region Methods

        public Task<AwiccResult> Handle(
            SetSEOITestIndicationValueCommand request,
            CancellationToken cancellationToken)
        {
            // A null request throws rather than yielding a failed result.
            if (request == null)
            {
                throw new System.ArgumentNullException(nameof(request));
            }

            // Bind runs the next step only on success. Check runs its step, fails the chain if
            // that step fails, and otherwise passes the loaded test on unchanged. So the save
            // receives the same test that SetValue changed, and it is skipped if SetValue fails.
            // AsUnit maps the chain's outcome to Unit or its validation state.
            return ValidationStateBuilder
                .AsUnit<SEOITest>(
                    CertificateStage.Create(request.State.Stage)
                        .Bind(stage => StaticTestId.Create(stage, request.State.LaneNumber, request.State.ConveyorNumber)
                            .Bind(testId => _testRepository.GetAsync(testId, cancellationToken)
                                .Check(test => test.SetValue(
                                    request.IndicationId,
                                    request.Value,
                                    request.State.ConveyorNumber,
                                    _indicationService))
                                .Check(nullValue => _testRepository.AddOrUpdateElementAsync(nullValue, cancellationToken, false)))));
        }

        #endregion

        private readonly ISEOITestRepository _testRepository;
        private readonly IAWIIndicationService _indicationService;
    }
}
