namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SendLeftTestToAWI
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using CSharpFunctionalExtensions;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

    /// <summary>
    /// SendLeftDynamicEccentricityTestToAWICommandHandler.
    /// </summary>
    public class SendLeftDynamicEccentricityTestToAWICommandHandler : IRequestHandler<SendLeftDynamicEccentricityTestToAWICommand, Result<Unit, IValidationState>>
    {
        #region Attributes

        /// <summary>
        /// _dynamicEccentricityTestRepository.
        /// </summary>
        private IDynamicEccentricityTestRepository _dynamicEccentricityTestRepository;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SendLeftDynamicEccentricityTestToAWICommandHandler"/> class.
        /// </summary>
        /// <param name="dynamicEccentricityTestRepository">dynamicEccentricityTestRepository.</param>
        public SendLeftDynamicEccentricityTestToAWICommandHandler(IDynamicEccentricityTestRepository dynamicEccentricityTestRepository)
        {
            // The repository is required. Construction fails at once instead of failing later
            // inside Handle.
            _dynamicEccentricityTestRepository = dynamicEccentricityTestRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
        }
        #endregion

        #region Methods

        /// <summary>
        /// Handles a request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>
        /// Task resulting on Result response.
        /// </returns>
        public Task<Result<Unit, IValidationState>> Handle(SendLeftDynamicEccentricityTestToAWICommand request, CancellationToken cancellationToken)
        {
            // A null request is a programming error and is thrown rather than returned as a
            // validation failure.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Each step runs only if the previous one succeeded, so an invalid test id or a failed
            // lookup is returned as the failure and nothing is marked or saved.
            return CertificateTestId.Create(request.Stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber)
                .Bind(testId => this._dynamicEccentricityTestRepository.GetAsync(testId, cancellationToken))
                .Check(test =>
                {
                    // Marks the left test as sent to the instrument. The other handler clears this
                    // flag once the indications come back.
                    test.SendLeftTestToAWI(true);
                    // The updated test is saved here so the sent state is kept until the
                    // indications arrive; a failed save is returned as the failure.
                    return this._dynamicEccentricityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true);
                }).AsUnit();
        }
        #endregion
    }
}
