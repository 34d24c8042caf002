/*
 * Reports how a device's basic test can be set up: the allowed point counts and the current count
 * with a lock flag, or a repository failure passed on unchanged by Map.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.BTR.Domain.Specification.Certificate;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries.Handlers
{
    public class GetBasicTestSetupQueryHandler : IRequestHandler<GetBasicTestSetupQuery, Result<BasicTestSetupDto, IValidationState>>
    {
        private readonly IDeviceTestsRepository _testsRepository;

        public GetBasicTestSetupQueryHandler(IDeviceTestsRepository testsRepository)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
        }

        public async Task<Result<BasicTestSetupDto, IValidationState>> Handle(GetBasicTestSetupQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            return (await _testsRepository.GetDeviceTest(request.DeviceId, cancellationToken).ConfigureAwait(false))
                .Map(test => new BasicTestSetupDto(
                    Enumerable.Range(1, test.TestConditions.UsePercentError ? BasicTestEntitySpecification.ItrAllowedNumberOfPoints : BasicTestEntitySpecification.AllowedNumberOfPoints).ToList().AsReadOnly(),
                    (test.AsFound ?? test.AsLeft).Points.Count.AsLockable(
                        test.IsFinished || (test.AsFound?.Points.Values ?? Enumerable.Empty<Domain.Context.Tests.BasicTestPointEntity>()).Union(test.AsLeft?.Points.Values ?? Enumerable.Empty<Domain.Context.Tests.BasicTestPointEntity>()).Any(p => p.Indication.Confirmed))));
        }
    }
}
