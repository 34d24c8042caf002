using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ReadModels;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Services
{
    /// <summary>Summarises the tests of one component.</summary>
    public interface IComponentTestSummaryService : NorreRo.Common.Domain.Titrators.Abstractions.IService
    {
        Result<ComponentTestSummaryReadModel, IValidationState> GetSummary(CreateComponentTestSummaryCandidate candidate, ISpecificationFactory specFactory);
    }
}
