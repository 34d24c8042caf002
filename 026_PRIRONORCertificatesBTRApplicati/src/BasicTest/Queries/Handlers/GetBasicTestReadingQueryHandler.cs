/*
 * Returns the stored value of one reading of a device's test, taken from the stage named in the
 * reading id, or passes a repository failure on unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries.Handlers
{
    public class GetBasicTestReadingQueryHandler : IRequestHandler<GetBasicTestReadingQuery, Result<RangedNumeric?, IValidationState>>
    {
        private readonly IDeviceTestsRepository _testsRepository;

        public GetBasicTestReadingQueryHandler(IDeviceTestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<RangedNumeric?, IValidationState>> Handle(GetBasicTestReadingQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            return (await _testsRepository.GetDeviceTest(request.DeviceId, cancellationToken).ConfigureAwait(false))
                .Map(deviceTest =>
                {
                    // The stage in the reading's test id decides which stage's points are
                    // searched, with the reading's point id as key; a reading id marked AsLeft
                    // reads AsLeft.Points, and any stage other than AsFound or AsLeft gives a null
                    // value inside a successful result.
                    return request.ReadingId.PointId.TestId.Stage switch
                    {
                        Shared.Enums.CertificateStage.AsFound => deviceTest.AsFound.Points[request.ReadingId.PointId].Indication.Value,
                        Shared.Enums.CertificateStage.AsLeft => deviceTest.AsLeft.Points[request.ReadingId.PointId].Indication.Value,
                        _ => default(RangedNumeric?)
                    };
                });
        }
    }
}
