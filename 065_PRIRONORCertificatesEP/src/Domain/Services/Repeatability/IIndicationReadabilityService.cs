/*
 * Declares an asynchronous lookup of one decimal readability for a set of ranged indications.
 */
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Services.Repeatability
{
    public interface IIndicationReadabilityService
    {
        Task<decimal> GetCoarsestReadability(RangedNumeric[] indications);
    }
}
