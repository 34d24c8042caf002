using System;
using System.Linq;
using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Specifications
{
    /// <summary>
    /// Checks a static repeatability test as the screen shows it (its validator runs it) by the rules its load is
    /// set by: once set (a new test's load is empty until the technician sets it), above zero, not above the tested
    /// range's capacity and made of its weights.
    /// </summary>
    public sealed class StaticRepeatabilitySpecification : ISpecification<StaticRepeatabilityCandidate>
    {
        private readonly ICertificateRepository _certificateRepository;
        private readonly IAwiccHighResolutionService _highResolutionService;
        private readonly ISpecificationFactory _specifications;

        public StaticRepeatabilitySpecification(ICertificateRepository certificateRepository, IAwiccHighResolutionService highResolutionService,
            ISpecificationFactory specifications)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _highResolutionService = highResolutionService ?? throw new ArgumentNullException(nameof(highResolutionService));
            _specifications = specifications ?? throw new ArgumentNullException(nameof(specifications));
        }

        public Result<Unit, IValidationState> IsSatisfiedBy(StaticRepeatabilityCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            var load = candidate.Setup.TestLoad;
            var value = load.TestLoad.TestLoad;
            return _certificateRepository.GetRangeListForConveyor(candidate.ConveyorNumber, CancellationToken.None)
                .Map(ranges => ranges.First(r => r.Id.Value == candidate.RangeNo))
                .Bind(range => value.IsEmpty
                    ? ValidationStateBuilder.Pure()
                    : AwiccTestLoad.Validate(load, _specifications,
                        _highResolutionService.GetResolution(value.RoundedValue, candidate.ConveyorNumber, AwiccTestType.Static) ?? 0m, range.Capacity, false))
                .GetAwaiter().GetResult();
        }
    }
}
