/*
 * Keeps weight sets and the use-CMV flag for the next certificate, clears that store, and returns
 * a bool from GetStoreForNextCertificate.
 */
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using System.Collections.Generic;


namespace PRIRONOR.Certificates.Shared.Repositories
{
    public interface IWeightSetStoreService
    {
        void StoreForNextCertificate(IReadOnlyCollection<WeightSetDto> weightSets, bool useCmv);
        void ClearStoreForNextCertificate();
        bool GetStoreForNextCertificate();
    }
}
