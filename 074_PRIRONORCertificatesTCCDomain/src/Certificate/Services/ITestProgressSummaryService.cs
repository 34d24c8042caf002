using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ReadModels;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Services
{
    /// <summary>Summarises the test progress of a certificate's components.</summary>
    public interface ITestProgressSummaryService : NorreRo.Common.Domain.Titrators.Abstractions.IService
    {
        Result<TestProgressSummaryReadModel, IValidationState> GetSummary(CreateTestProgressSummaryCandidate candidate, ISpecificationFactory specFactory);
    }
}
