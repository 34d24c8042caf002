/*
 * Answers whether a test of any of six kinds exists for the stage named in the query, as a Result
 * that can carry a validation failure instead of a bool. The constructor takes one repository per
 * test kind and rejects nulls. Handle then asks the repositories one after another in a fixed
 * order and stops at the first that reports a match. The repositories are the handler's only state
 * and stay fixed for its lifetime.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetAnyTestExists
{
    /// <summary>
    /// MediatR handler whose bool is true when some stage-matching test was found, and false when
    /// none of the six repositories holds one.
    /// </summary>
    public class GetAnyTestExistsQueryHandler : IRequestHandler<GetAnyTestExistsQuery, Result<bool, IValidationState>>
    {
        /// <summary>
        /// One repository per test kind. Handle asks them in the order static eccentricity, SEOI,
        /// static repeatability, dynamic repeatability, dynamic eccentricity, dynamic
        /// reproducibility, so the last two are swapped relative to these fields.
        /// </summary>
        private readonly IStaticEccentricityRepository _staticEccentricityRepository;
        private readonly ISEOITestRepository _sEOITestRepository;
        private readonly IStaticRepeatabilityRepository _staticRepeatabilityRepository;
        private readonly IDynamicRepeatabilityTestRepository _dynamicRepeatabilityRepository;
        private readonly IDynamicReproducibilityTestRepository _dynamicReproducibilityRepository;
        private readonly IDynamicEccentricityTestRepository _dynamicEccentricityRepository;

        public GetAnyTestExistsQueryHandler(
            IStaticEccentricityRepository staticEccentricityRepository,
            ISEOITestRepository sEOITestRepository,
            IStaticRepeatabilityRepository staticRepeatabilityRepository,
            IDynamicRepeatabilityTestRepository dynamicRepeatabilityRepository,
            IDynamicReproducibilityTestRepository dynamicReproducibilityRepository,
            IDynamicEccentricityTestRepository dynamicEccentricityRepository)
        {
            // Each null check fails construction with the parameter's name, so Handle can call
            // every repository without guarding.
            _staticEccentricityRepository = staticEccentricityRepository ?? throw new ArgumentNullException(nameof(staticEccentricityRepository));
            _sEOITestRepository = sEOITestRepository ?? throw new ArgumentNullException(nameof(sEOITestRepository));
            _staticRepeatabilityRepository = staticRepeatabilityRepository ?? throw new ArgumentNullException(nameof(staticRepeatabilityRepository));
            _dynamicRepeatabilityRepository = dynamicRepeatabilityRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityRepository));
            _dynamicReproducibilityRepository = dynamicReproducibilityRepository ?? throw new ArgumentNullException(nameof(dynamicReproducibilityRepository));
            _dynamicEccentricityRepository = dynamicEccentricityRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityRepository));
        }

        /// <summary>
        /// Returns the chained task without awaiting it. Each query matches tests by comparing the
        /// stage name inside the test's identity, c.Id.Stage.Name, with request.Stage.
        /// </summary>
        public Task<Result<bool, IValidationState>> Handle(GetAnyTestExistsQuery request, CancellationToken cancellationToken)
        {
            // BindIf runs the next query only when the previous result succeeded and was false; a
            // true or a failure passes through unchanged. For example, if no static eccentricity
            // test matches but an SEOI test does, the chain yields true after two queries and the
            // remaining four repositories are never asked. A failure from any query likewise ends
            // the chain and becomes the handler's result.
            return _staticEccentricityRepository.AnyExistsAsync(cancellationToken, (StaticEccentricityTest c) => c.Id.Stage.Name == request.Stage)
                .BindIf(exists => exists == false, _ => _sEOITestRepository.AnyExistsAsync(cancellationToken, (SEOITest c) => c.Id.Stage.Name == request.Stage))
                .BindIf(exists => exists == false, _ => _staticRepeatabilityRepository.AnyExistsAsync(cancellationToken, (StaticRepeatabilityTest c) => c.Id.Stage.Name == request.Stage))
                .BindIf(exists => exists == false, _ => _dynamicRepeatabilityRepository.AnyExistsAsync(cancellationToken, (DynamicRepeatabilityTest c) => c.Id.Stage.Name == request.Stage))
                .BindIf(exists => exists == false, _ => _dynamicEccentricityRepository.AnyExistsAsync(cancellationToken, (DynamicEccentricityTest c) => c.Id.Stage.Name == request.Stage))
                .BindIf(exists => exists == false, _ => _dynamicReproducibilityRepository.AnyExistsAsync(cancellationToken, (DynamicReproducibilityTest c) => c.Id.Stage.Name == request.Stage));
        }
    }
}
