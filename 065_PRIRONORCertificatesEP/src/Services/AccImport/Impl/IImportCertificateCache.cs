/*
 * Exposes per-certificate import data: a document path, weight sets paired with a UseMiraCal flag,
 * the parsed tests, a weight sets provider, and test setups kept by certificate stage.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl
{
    public interface IImportCertificateCache
    {
        string GetDocPath();
        (IEnumerable<WeightSetEntity> WeightSets, bool UseMiraCal) GetWeightSets();
        AccTests GetTests();
        /// <summary>
        /// Loaded setups and checked setups have separate setters and getters, and each is keyed by
        /// stage.
        /// </summary>
        void SetTestSetup(AccTestSetups setups, CertificateStage stage);
        void SetCheckTestSetup(AccTestSetups setups, CertificateStage stage);
        AccTestSetups GetTestSetup(CertificateStage stage);
        AccTestSetups CheckTestSetup(CertificateStage stage);
        Task<IWeightSetsProvider> GetWeightSetsProvider(CancellationToken cancellationToken);
    }
}
