/*
 * Advances a stored dynamic eccentricity test to the indication range named in the command. Handle
 * validates the stage and builds the test id from it and the article, lane and conveyor numbers.
 * It then loads the test, lets the test set the next range through the indication service, and
 * saves it. Each step runs only if the previous one succeeded, so a rejected range leaves the
 * stored test unsaved and the first failure is returned.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetLeftUSBData;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using NorreRo.Common.Domain.Common.ValueObjects;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetNextIndicationRange
{
    /// <summary>
    /// Command Handler
    /// </summary>
    public class SetNextDynamicEccentricityIndicationRangeCommandHandler : IRequestHandler<SetNextDynamicEccentricityIndicationRangeCommand, Result<Unit, IValidationState>>
    {
        #region Fields
        /// <summary>
        /// Used both to load the test and to persist it after its range changes.
        /// </summary>
        private readonly IDynamicEccentricityTestRepository _eccentricityTestRepository;
        /// <summary>
        /// Handed to the test, which uses it when setting the next indication range.
        /// </summary>
        private readonly IAWIIndicationService _indicationService;
        #endregion

        #region Constructors
        /// <summary>
        /// Null dependencies fail at construction.
        /// </summary>
        public SetNextDynamicEccentricityIndicationRangeCommandHandler(IDynamicEccentricityTestRepository dynamicEccentricityTestRepository,
                                                                       IAWIIndicationService indicationService)
        {
            _eccentricityTestRepository = dynamicEccentricityTestRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        }
        #endregion

        /// <summary>
        /// The null check throws at call time, before any task exists. Later failures arrive
        /// through the returned task as Result values.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(SetNextDynamicEccentricityIndicationRangeCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            #region Calculate Test ID
            //Calculate test id from command parameters.
            return CertificateStage.Create(request.Stage).Bind(stage =>
            {
                // The stage is validated on its own first, so an invalid stage fails before the
                // test id is built.
                return CertificateTestId.Create(stage,
                                                request.ArticleId,
                                                request.LaneNumber,
                                                request.ConveyorNumber);
            })
            .Bind(testId =>
            {
                // Check keeps the loaded test as the carried value while running each step, and
                // AsUnit drops it to match the Unit result. Unlike the left-USB handler, this
                // handler neither dispatches nor clears any domain events the test records.
                return _eccentricityTestRepository
                            .GetAsync(testId, cancellationToken)
                            .Check(test =>
                                test.SetNextIndicationRange(request.IndicationId,
                                                            _indicationService))
                            .Check(test => _eccentricityTestRepository.AddOrUpdateElementAsync(test,
                                                                                               cancellationToken,
                                                                                               true))
                            .AsUnit<DynamicEccentricityTest>();
            });
            #endregion
        }
    }
}
