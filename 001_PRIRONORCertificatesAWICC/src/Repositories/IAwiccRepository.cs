/*
 * Declares loading the AWICC model; the call takes no id, only a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain;

namespace PRIRONOR.Certificates.AWICC.Repositories
{
   public interface IAwiccRepository
   {
      Task<AwiccModel> GetAwiccModel(CancellationToken cancellationToken);
   }
}
