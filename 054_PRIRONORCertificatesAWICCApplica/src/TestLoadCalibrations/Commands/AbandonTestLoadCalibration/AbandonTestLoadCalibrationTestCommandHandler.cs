/*
 * Removes the stored test load calibration for the article named in an abandon command, and
 * reports success as a unit result or the removal's failure as a validation state. The request is
 * wrapped in a result chain, the repository removal runs inside that chain, and the removal's own
 * success value is discarded.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.AbandonTestLoadCalibration
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using CSharpFunctionalExtensions;
    using global::MediatR;
    using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

    /// <summary>
    /// AbandonTestLoadCalibrationTestCommandHandler.
    /// </summary>
    public class AbandonTestLoadCalibrationTestCommandHandler : IRequestHandler<AbandonTestLoadCalibrationTestCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Defines the _testLoadCalibrationRepository.
        /// </summary>
        private readonly ITestLoadCalibrationRepository _testLoadCalibrationRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="AbandonTestLoadCalibrationTestCommandHandler"/> class.
        /// </summary>
        /// <param name="testLoadCalibrationRepository">The testLoadCalibrationRepository<see cref="ITestLoadCalibrationRepository"/>.</param>
        public AbandonTestLoadCalibrationTestCommandHandler(ITestLoadCalibrationRepository testLoadCalibrationRepository)
        {
            // The null guard makes a misconfigured dependency fail when the handler is built, not
            // on the first command.
            _testLoadCalibrationRepository = testLoadCalibrationRepository ?? throw new ArgumentNullException(nameof(testLoadCalibrationRepository));
        }

        /// <summary>
        /// The Handle.
        /// </summary>
        /// <param name="request">The request<see cref="AbandonTestLoadCalibrationTestCommand"/>.</param>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task{Result{Unit, IValidationState}}"/>.</returns>
        public async Task<Result<Unit, IValidationState>> Handle(AbandonTestLoadCalibrationTestCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of becoming a validation failure. Check runs
            // RemoveAsync with the request's ArticleId, and a failed removal ends the chain with
            // that failure. AsUnit drops the success value.
            return await Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Check(certId => _testLoadCalibrationRepository.RemoveAsync(request.ArticleId, cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}
