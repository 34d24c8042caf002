using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Application.TestLoad.Queries;

using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries.Handlers
{
    /// <summary>
    /// Returns the stored load data of one test point, keyed by the requested point id.
    /// </summary>
    public class
        GetDeviceTestLoadQueryHandler : IRequestHandler<GetDeviceTestLoadQuery, Result<TestLoadResponse,
            IValidationState>>
    {
        public GetDeviceTestLoadQueryHandler(IDeviceTestsRepository deviceTestsRepository)
        {
            _deviceTestsRepository = deviceTestsRepository ?? throw new ArgumentNullException(nameof(deviceTestsRepository));
        }

        public async Task<Result<TestLoadResponse, IValidationState>> Handle(GetDeviceTestLoadQuery request,
            CancellationToken                  cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // An AsFound stage reads AsFound, and every other stage reads AsLeft. The `!` only
            // silences the nullable warning and adds no check, so the chosen stage must exist. A
            // repository failure skips both Maps. ToArray copies the used weight ids into a new
            // array. The fields match what BasitTestProfile maps; a point without a test load gets an
            // empty TestLoadDto, as the point list gives it.
            return (await _deviceTestsRepository.GetDeviceTest(request.DeviceId, cancellationToken)
                                                .ConfigureAwait(false)).Map(deviceTest =>
                                                    (request.PointId.TestId.Stage == CertificateStage.AsFound
                                                         ? deviceTest.AsFound
                                                         : deviceTest.AsLeft)!.Points[request.PointId].TestLoad)
                                                                   .Map(tl =>
                                                                            new TestLoadResponse
                                                                            {
                                                                                PointId   = request.PointId,
                                                                                TestLoad = tl is null ? new TestLoadDto() : new TestLoadDto
                                                                                {
                                                                                    TestLoad
                                                                                        = tl.TestLoadValue,
                                                                                    Cmv = tl.Cmv,
                                                                                    UsedWeights = tl.UsedWeightIds
                                                                                                    .ToArray()
                                                                                }
                                                                            });
        }

        private readonly IDeviceTestsRepository _deviceTestsRepository;
    }
}
