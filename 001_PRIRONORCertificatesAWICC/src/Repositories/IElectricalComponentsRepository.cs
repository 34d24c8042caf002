/*
 * Declares loading the electrical components model through GetElectricalComponents and
 * TryGetElectricalComponents. Both are asynchronous, cancellable and return the same type.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.ElectricalComponents;

namespace PRIRONOR.Certificates.AWICC.Repositories
{
   public interface IElectricalComponentsRepository
   {
      Task<ElectricalComponentsModel> GetElectricalComponents(CancellationToken cancellationToken);
      Task<ElectricalComponentsModel> TryGetElectricalComponents(CancellationToken cancellationToken);
   }
}
