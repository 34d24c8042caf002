/*
 * Validates LoadCandidate values using only the behaviour inherited from DataValidator, built with
 * the given specification factory, and adds no rules of its own.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Validators
{
    using DDD.Core.Domain;
    using NorreRo.Common.Application;
    using Shared.Domain.Common.Candidates;

    /// <summary>
    ///  Test load weight validator type.
    /// </summary>
    public sealed class TestLoadValueValidator : DataValidator<LoadCandidate>
    {
        public TestLoadValueValidator(ISpecificationFactory specificationFactory) : base(specificationFactory)
        {
        }
    }
}
