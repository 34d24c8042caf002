/*
 * Maps an AccTests structure to results for one certificate stage, asynchronously and with a
 * weight sets provider.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl
{
    /// <summary>
    /// In this generic form each implementation fixes its result type.
    /// </summary>
    internal interface IAccTestsMapper<TResult>
    {
        Task<IEnumerable<TResult>> MapTests(AccTests accTests, CertificateStage stage, IWeightSetsProvider weightSetsProvider, CancellationToken cancellationToken);
    }

    /// <summary>
    /// In this non-generic form the caller picks the result type on each call.
    /// </summary>
    internal interface IAccTestsMapper
    {
        Task<IEnumerable<TResult>> MapTests<TResult>(AccTests accTests, CertificateStage stage, IWeightSetsProvider weightSetsProvider, CancellationToken cancellationToken);
    }
}
