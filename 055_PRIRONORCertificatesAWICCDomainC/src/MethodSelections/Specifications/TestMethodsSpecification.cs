using System;
using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Specifications
{
    /// <summary>
    /// Checks the test methods chosen on the method selection screen against the device and the
    /// stored test methods (a locked choice cannot change); the test methods validator runs it.
    /// </summary>
    public sealed class TestMethodsSpecification : ISpecification<TestMethodsCandidate>
    {
        private readonly IMethodSelectionRepository _methodSelectionRepository;

        public TestMethodsSpecification(IMethodSelectionRepository methodSelectionRepository)
        {
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        }

        public Result<Unit, IValidationState> IsSatisfiedBy(TestMethodsCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return _methodSelectionRepository.GetAsync(CancellationToken.None).GetAwaiter().GetResult()
                .Bind(methods => TestMethodsEssence.Create(candidate, methods.DeviceDescriptor, methods.TestMethods))
                .AsUnit();
        }
    }
}
