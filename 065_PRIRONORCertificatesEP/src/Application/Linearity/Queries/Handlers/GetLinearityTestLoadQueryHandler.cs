/*
 * Answers a MediatR query for the test load of one linearity or sensitivity point. The handler
 * loads the whole test-details model and picks the as-found or as-left test from the point's
 * stage. It then finds the point and builds a TestLoadDto from the stored load. When no load is
 * stored, it builds one from a rounded zero value with no CMV and no weights.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Common.Application.TestLoad.Queries;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.TypeMapping;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries.Handlers
{
    public class GetLinearityTestLoadQueryHandler : IRequestHandler<GetLinearityTestLoadQuery, Result<TestLoadResponse, IValidationState>>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;
        private readonly ITestDetailsRepository _testDetailsRepository;
        private readonly ITypeMapper _mapper;
        private readonly IRoundingService _roundingService;

        public GetLinearityTestLoadQueryHandler
        (
            IWeighingDeviceRepository deviceRepository,
            ITestDetailsRepository testDetailsRepository,
            ITypeMapper mapper,
            IRoundingService roundingService
        )
        {
            // All four dependencies are required, and a null one fails construction at once.
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _testDetailsRepository = testDetailsRepository ?? throw new ArgumentNullException(nameof(testDetailsRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        }

        public async Task<Result<TestLoadResponse, IValidationState>> Handle(GetLinearityTestLoadQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The full details model for both stages is loaded, and the request narrows it
            // afterwards.
            var details = await _testDetailsRepository.GetTestsDetailsModel(cancellationToken).ConfigureAwait(false);

            // Only AsFound selects details.AsFound, and every other stage value falls through to
            // AsLeft.
            var test = request.PointId.TestId.Stage == Shared.Enums.CertificateStage.AsFound ? details.AsFound : details.AsLeft;

            // The point's TestId is matched against the Linearity test first, whose Points are
            // indexed by the full PointId. Failing that, it is matched against the Sensitivity
            // test, which holds a single Point. Matching neither gives null.
            var point = test.Linearity?.TestId == request.PointId.TestId
                ? test.Linearity.Points[request.PointId]
                : test.Sensitivity?.TestId == request.PointId.TestId
                    ? test.Sensitivity.Point
                    : null;

            var testLoad = new TestLoadDto();
            if (point.TestLoad == null)
            {
                testLoad.Cmv = null;
                testLoad.UsedWeights = Array.Empty<Shared.Types.WeightId>();

                // Zero is rounded under the rounding setting named "GENERAL-TestLoad", so the
                // default load carries that setting's bounds and step sizes.
                var defaultRanged = _roundingService.RoundValue(decimal.Zero, "GENERAL-TestLoad");
                // Rebuilds a RangedNumeric from the rounded zero's value, minimum, maximum and
                // step deltas, passing true as the final argument.
                testLoad.TestLoad = Shared.Types.RangedNumeric.Create(((Shared.Types.Numeric?)defaultRanged).Value, defaultRanged.Minimum, defaultRanged.Maximum, defaultRanged.IncrementDeltaStep, defaultRanged.DecrementDeltaStep, true);
            }
            else
            {
                // ToArray copies the stored weight ids into a new array for the DTO.
                testLoad = new TestLoadDto
                {
                    TestLoad = point.TestLoad.TestLoadValue,
                    Cmv = point.TestLoad.Cmv,
                    UsedWeights = point.TestLoad.UsedWeightIds.ToArray()
                };
            }

            // The response converts implicitly to a successful Result, and no path here returns a
            // validation failure.
            return new TestLoadResponse
            {
                PointId = request.PointId,
                TestLoad = testLoad
            };
        }
    }
}
