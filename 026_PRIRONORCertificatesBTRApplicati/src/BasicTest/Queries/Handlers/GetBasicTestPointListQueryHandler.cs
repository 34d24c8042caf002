/*
 * Lists the test points of one device's test, each wrapped with a lock flag, for a MediatR query;
 * points come from the as-found stage or, without one, the as-left stage, and a repository failure
 * passes through Map unchanged.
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
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries.Handlers
{
    public class GetBasicTestPointListQueryHandler : IRequestHandler<GetBasicTestPointListQuery, Result<IReadOnlyCollection<Lockable<BasicTestPointDto>>, IValidationState>>
    {
        private readonly IDeviceTestsRepository _testsRepository;

        public GetBasicTestPointListQueryHandler(IDeviceTestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<IReadOnlyCollection<Lockable<BasicTestPointDto>>, IValidationState>> Handle(GetBasicTestPointListQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            // A point is locked when the whole test is finished or its indication is confirmed in
            // either stage, and a missing stage counts as unconfirmed through ?? false. A point
            // without a test load still gets an empty TestLoadDto rather than null, and its used
            // weight ids are copied into an array.
            return (await _testsRepository.GetDeviceTest(request.DeviceId, cancellationToken).ConfigureAwait(false))
                .Map<DeviceTestsAggregate, IReadOnlyCollection<Lockable<BasicTestPointDto>>, IValidationState>(test => (test.AsFound ?? test.AsLeft).Points.Values.Select(x => Lockable.Create(new BasicTestPointDto(x.Id, x.TestLoad is not null ? new PRIRONOR.Certificates.Shared.Application.Common.Dto.TestLoadDto() { TestLoad = x.TestLoad.TestLoadValue, Cmv = x.TestLoad.Cmv, UsedWeights = x.TestLoad.UsedWeightIds.ToArray() } : new PRIRONOR.Certificates.Shared.Application.Common.Dto.TestLoadDto()), test.IsFinished || (test.AsFound?[x.Id.PointNo].Indication.Confirmed ?? false) || (test.AsLeft?[x.Id.PointNo].Indication.Confirmed ?? false))).ToList().AsReadOnly());
        }
    }
}
