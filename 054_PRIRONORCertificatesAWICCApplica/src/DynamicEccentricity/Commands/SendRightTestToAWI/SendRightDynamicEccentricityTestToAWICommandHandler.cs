/*
 * Marks a stored dynamic eccentricity test for sending its right-side test to AWI. It builds the
 * test id from the request's stage, article, lane and conveyor, loads the test, sets the send flag
 * to true and saves it, returning Unit or the first validation failure.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ISFS.Core;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SendRightTestToAWI
{
	public class SendRightDynamicEccentricityTestToAWICommandHandler : IRequestHandler<SendRightDynamicEccentricityTestToAWICommand, Result<Unit, IValidationState>>
	{
		private IDynamicEccentricityTestRepository _dynamicEccentricityTestRepository;

        public SendRightDynamicEccentricityTestToAWICommandHandler(IDynamicEccentricityTestRepository dynamicEccentricityTestRepository)
        {
            _dynamicEccentricityTestRepository = dynamicEccentricityTestRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
        }

        public Task<Result<Unit, IValidationState>> Handle(SendRightDynamicEccentricityTestToAWICommand request, CancellationToken cancellationToken)
	    {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // An invalid id or a failed load stops the chain before the flag is set, so nothing is
            // saved.
            return CertificateTestId.Create(request.Stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber)
                .Bind(testId => _dynamicEccentricityTestRepository.GetAsync(testId, cancellationToken))
                .Check(test =>
                {
                    // The right-side LMDC handler sets this flag back to false when it saves new
                    // indications.
                    test.SendRightTestToAWI(true);

                    // A failed save is returned as the failure.
                    return _dynamicEccentricityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, updateStorage: true);
                })
                .AsUnit();
	    }
	}
}
