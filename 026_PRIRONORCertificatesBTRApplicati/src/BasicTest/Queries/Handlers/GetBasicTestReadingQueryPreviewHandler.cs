/*
 * Computes what a reading's value would become if the submitted value were entered. The device
 * test is loaded, the point for the reading's stage is found, and its indication's PreviewValue is
 * handed the submitted number and range id; no save call is made here, and a repository failure
 * passes through Map unchanged.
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
    public class GetBasicTestReadingQueryPreviewHandler : IRequestHandler<GetBasicTestReadingPreviewQuery, Result<RangedNumeric?, IValidationState>>
    {
        private readonly IDeviceTestsRepository _testsRepository;

        public GetBasicTestReadingQueryPreviewHandler(IDeviceTestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<RangedNumeric?, IValidationState>> Handle(GetBasicTestReadingPreviewQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            return (await _testsRepository.GetDeviceTest(request.Reading.DeviceId, cancellationToken).ConfigureAwait(false))
                .Map(deviceTest =>
                {
                    // A null submitted value is passed as 0 with a null range id, because the
                    // decimal? cast is followed by GetValueOrDefault; a stage other than AsFound
                    // or AsLeft yields a null preview.
                    RangedNumeric? previewValue = request.Reading.ReadingId.PointId.TestId.Stage switch
                    {
                        Shared.Enums.CertificateStage.AsFound => deviceTest.AsFound.Points[request.Reading.ReadingId.PointId].Indication.PreviewValue(((decimal?)request.Reading.Value).GetValueOrDefault(), request.Reading.Value?.RangeId),
                        Shared.Enums.CertificateStage.AsLeft => deviceTest.AsLeft.Points[request.Reading.ReadingId.PointId].Indication.PreviewValue(((decimal?)request.Reading.Value).GetValueOrDefault(), request.Reading.Value?.RangeId),
                        _ => default(RangedNumeric?)
                    };
                    return previewValue;
                });
        }
    }
}
