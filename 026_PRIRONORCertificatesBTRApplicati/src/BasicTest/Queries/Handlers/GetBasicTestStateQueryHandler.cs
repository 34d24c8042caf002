/*
 * Reports the state of a device's test, checked against the certificate. The device test is loaded
 * first, and only on success is the certificate loaded and paired with it through Bind; a failure
 * from either lookup becomes the result.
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
    public class GetBasicTestStateQueryHandler : IRequestHandler<GetBasicTestStateQuery, Result<TestState, IValidationState>>
    {
        private readonly IDeviceTestsRepository _testsRepository;
        private readonly ICertificateRepository _certificateRepository;

        public GetBasicTestStateQueryHandler(IDeviceTestsRepository testRepository, ICertificateRepository certificateRepository)
        {
            _testsRepository = testRepository ?? throw new ArgumentNullException(nameof(testRepository));
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<Result<TestState, IValidationState>> Handle(GetBasicTestStateQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            // The inner await yields the device test result; the outer one awaits the async Bind
            // and Map chain built on it.
            return await (await _testsRepository.GetDeviceTest(request.DeviceId, cancellationToken).ConfigureAwait(false))
                .Bind<Domain.Context.Tests.DeviceTestsAggregate, (Domain.Context.Tests.DeviceTestsAggregate Tests, Domain.Context.Certificate.BtrCertificateAggregate Certificate), IValidationState>(async deviceTest => (await _certificateRepository.GetCertificate(cancellationToken).ConfigureAwait(false))
                    .Map(cert => (deviceTest, cert)))
                .Map(x => x.Tests.State == TestState.Finished
                    ? x.Tests.State
                    : x.Tests.Id == x.Certificate.DeviceId
                        ? x.Tests.State
                        : default
                ).ConfigureAwait(false);
        }
    }
}
