/*
 * Returns the reading of one basic-test point for a device. It loads the device test, picks the
 * point list to search, and builds one DTO holding both the as-found and as-left readings for that
 * point number. A stage that the test does not have shows up as a null reading. A failed
 * repository lookup is passed on unchanged, because Map only runs on success.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries.Handlers;

/// <summary>
/// The name speaks of a list, but the handler answers a single-point query and returns at most one
/// reading.
/// </summary>
public class GetBasicIndicationListQueryHandler : IRequestHandler<GetBasicTestIndicationQuery,
    Result<BasicTestPointReadingDto, IValidationState>>
{
    private readonly IDeviceTestsRepository _testsRepository;
    public GetBasicIndicationListQueryHandler(IDeviceTestsRepository testsRepository)
    {
        _testsRepository = testsRepository
                           ?? throw new ArgumentNullException(nameof(testsRepository));
    }

    public async Task<Result<BasicTestPointReadingDto, IValidationState>> Handle(
        GetBasicTestIndicationQuery request,
        CancellationToken cancellationToken
    )
    {
        if (request is null)
            throw new ArgumentNullException(nameof(request));

        var testResult = await _testsRepository.GetDeviceTest(request.DeviceId, cancellationToken)
            .ConfigureAwait(false);

        // On success, scans the points of one stage and projects the entry whose PointNo matches
        // the request into a combined DTO.
        return testResult
            .Map(test => (from p
                            in (test.AsFound ?? test.AsLeft).Points
                            where p.Key.PointNo == request.PointNo
                            select new BasicTestPointReadingDto(p.Key.PointNo,
                                AsFound: test.AsFound is { } asFound
                                    ? new BasicTestReadingDto(
                                        asFound.Points[TestPointId.Create(
                                            TestId.Create(p.Key.TestId.Id, CertificateStage.AsFound).Value,
                                            p.Key.PointNo).Value].Indication.Id,
                                        asFound.Points[TestPointId.Create(TestId.Create(p.Key.TestId.Id,
                                            CertificateStage.AsFound).Value, p.Key.PointNo).Value].Indication.Value,
                                        asFound.Points[TestPointId.Create(TestId.Create(p.Key.TestId.Id,
                                            CertificateStage.AsFound).Value, p.Key.PointNo).Value].Indication.Confirmed,
                                        asFound.Points[TestPointId.Create(TestId.Create(p.Key.TestId.Id,
                                            CertificateStage.AsFound).Value, p.Key.PointNo).Value].PercentError)
                                    : null,
                                AsLeft: test.AsLeft is { } asLeft
                                    ? new BasicTestReadingDto(
                                        asLeft.Points[TestPointId.Create(TestId.Create(p.Key.TestId.Id,
                                            CertificateStage.AsLeft).Value, p.Key.PointNo).Value].Indication.Id,
                                        asLeft.Points[TestPointId.Create(TestId.Create(p.Key.TestId.Id,
                                            CertificateStage.AsLeft).Value, p.Key.PointNo).Value].Indication.Value,
                                        asLeft.Points[TestPointId.Create(TestId.Create(p.Key.TestId.Id,
                                            CertificateStage.AsLeft).Value, p.Key.PointNo).Value].Indication.Confirmed,
                                        asLeft.Points[TestPointId.Create(TestId.Create(p.Key.TestId.Id,
                                            CertificateStage.AsLeft).Value, p.Key.PointNo).Value].PercentError)
                                    : null
                            ))
                .SingleOrDefault());
    }
}
