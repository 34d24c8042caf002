/*
 * Builds, per test point, a row pairing the as-found and as-left readings of one device's test,
 * for a MediatR query. The device test is loaded from the repository, and a repository failure
 * passes through Map unchanged. On success, points are walked from the as-found stage, or from the
 * as-left stage when there is no as-found one. For each point, keys for both stages are rebuilt
 * from the point's test id and number, so either stage is looked up by the same point number, and
 * a missing stage leaves its side of the row at default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries.Handlers
{
    public class GetBasicIndicationsListQueryHandler : IRequestHandler<GetBasicTestIndicationsQuery, Result<IReadOnlyCollection<BasicTestPointReadingDto>, IValidationState>>
    {
        private readonly IDeviceTestsRepository _testsRepository;

        public GetBasicIndicationsListQueryHandler(IDeviceTestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<IReadOnlyCollection<BasicTestPointReadingDto>, IValidationState>> Handle(GetBasicTestIndicationsQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            return (await _testsRepository.GetDeviceTest(request.DeviceId, cancellationToken).ConfigureAwait(false))
                .Map<DeviceTestsAggregate, IReadOnlyCollection<BasicTestPointReadingDto>, IValidationState>(test => (test.AsFound ?? test.AsLeft).Points.Select(x =>
                {
                    // Both keys keep the source key's test id and point number and change only the
                    // stage; for point 3 read from the as-found stage, the as-left key is the same
                    // test id with stage AsLeft and point 3.
                    var asFoundPointId = TestPointId.Create(TestId.Create(x.Key.TestId.Id, Shared.Enums.CertificateStage.AsFound).Value, x.Key.PointNo).Value;
                    var asLeftPointId = TestPointId.Create(TestId.Create(x.Key.TestId.Id, Shared.Enums.CertificateStage.AsLeft).Value, x.Key.PointNo).Value;
                    // Each reading carries the indication id, value and confirmed flag, then the
                    // point's percent error, in that order.
                    return new BasicTestPointReadingDto(x.Key.PointNo,
                        test.AsFound is null
                            ? default
                            : new BasicTestReadingDto(
                                test.AsFound.Points[asFoundPointId]
                                    .Indication.Id,
                                test.AsFound.Points[asFoundPointId]
                                    .Indication.Value,
                                test.AsFound.Points[asFoundPointId]
                                    .Indication.Confirmed,
                                test.AsFound.Points[asFoundPointId]
                                    .PercentError
                                    ),
                        test.AsLeft is null
                            ? default
                            : new BasicTestReadingDto(
                                test.AsLeft.Points[asLeftPointId].Indication
                                    .Id,
                                test.AsLeft.Points[asLeftPointId].Indication
                                    .Value,
                                test.AsLeft.Points[asLeftPointId].Indication
                                    .Confirmed,
                                test.AsLeft.Points[asLeftPointId].PercentError));
                }).ToList().AsReadOnly());
        }
    }
}
