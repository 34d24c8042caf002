using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Validators
{
    /// <summary>
    /// Checks a reading of a basic test point (the screen's reading row) by the basic test's rule for a reading, on the
    /// device's test of the stage the reading names, and by the point's rule that a reading needs its load; and a point's
    /// test load (the load row) by the rule for a load, as setting the reading or the load checks them.
    /// </summary>
    public class BasicTestPointValidator : IDataValidator<BasicTestPointIndicationCandidate>, IDataValidator<BasicTestPointLoadCandidate>
    {
        private readonly IDeviceTestsRepository _testsRepository;
        private readonly ISpecificationFactory _specificationFactory;

        public BasicTestPointValidator(IDeviceTestsRepository testsRepository, ISpecificationFactory specificationFactory)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
        }

        public async Task<Result<Unit, IValidationState>> ValidateAsync(BasicTestPointIndicationCandidate dto, CancellationToken cancellationToken)
        {
            if (dto == null) throw new ArgumentNullException(nameof(dto));

            return (await _testsRepository.GetDeviceTest(dto.DeviceId, cancellationToken).ConfigureAwait(false))
                .Bind(test => test[dto.ReadingId?.PointId].Bind(point => _specificationFactory.IsSatisfiedBy(
                    dto.ReadingId.PointId.TestId.Stage == CertificateStage.AsFound ? test.AsFound : test.AsLeft, dto)
                    .Bind(_ => point.CanSetIndication())));
        }

        public async Task<Result<Unit, IValidationState>> ValidateAsync(BasicTestPointLoadCandidate dto, CancellationToken cancellationToken)
        {
            if (dto == null) throw new ArgumentNullException(nameof(dto));

            return (await _testsRepository.GetDeviceTest(dto.DeviceId, cancellationToken).ConfigureAwait(false))
                .Bind(test => _specificationFactory.IsSatisfiedBy(test.AsFound ?? test.AsLeft, dto));
        }
    }
}
